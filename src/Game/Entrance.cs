/*
 * Checkpoint that carries a colour ID and is never linkable; all other behaviour comes from the
 * Checkpoint base.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class Entrance : Checkpoint
    {
        [SerializeField] private ColorID id;

        #region Properties
        public ColorID ID { get { return id; } }

        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
