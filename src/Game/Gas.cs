/*
 * Multi-node gas cloud that can be set aflame and put out; it is never linkable, not consumable
 * and left out of overlap tests. Setting it aflame hides the gas object and Extinguish shows it
 * again; these methods do not touch the fire object.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class Gas : MultiNodePuzzleElement, IFlammable, IEmitted
    {
        [SerializeField] private Transform surfacePoint;
        [SerializeField] private GameObject fire;
        [SerializeField] private GameObject gas;

        #region Properties
        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

        public bool IsConsumable
        {
            get
            {
                return false;
            }
        }

        public bool IsAflame { get; set; }

        public override bool NeedsOverlapTest { get { return false; } }
        #endregion

        #region Public Methods
        public void SetAflame()
        {
            IsAflame = true;
            gas.SetActive(false);
        }

        public void Extinguish()
        {
            IsAflame = false;
            gas.SetActive(true);
        }
        #endregion
    }

}
