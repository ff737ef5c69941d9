/*
 * Ice surface that stays slippery until melted. Melt sets IsMolten and swaps the whole graphic for
 * the molten one, and Awake applies the graphics once so the scene starts out showing the unmelted
 * state.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class IceSurface : Surface, IMeltable, ISlippery
    {
        [SerializeField] private GameObject graphic_whole;
        [SerializeField] private GameObject graphic_molten;

        #region Properties
        public bool IsMolten { get; private set; }
        public bool IsSlippery
        {
            get
            {
                return !IsMolten;
            }
        }
        #endregion

        #region Public methods
        public void Melt(Node melter)
        {
            IsMolten = true;
            UpdateGraphics();
        }
        #endregion
        #region Private methods

        protected override void Awake()
        {
            base.Awake();
            UpdateGraphics();
        }

        private void UpdateGraphics()
        {
            // Either graphic may be left unassigned and is then skipped.
            if (graphic_whole != null)
                graphic_whole.SetActive(!IsMolten);
            if (graphic_molten != null)
                graphic_molten.SetActive(IsMolten);
        }
        #endregion
    }
}
