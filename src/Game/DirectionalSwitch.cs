/*
 * Puzzle element that holds a colour ID, a settable pending direction command and a gizmo
 * transform whose position and forward it hands out; it is never linkable. ResetCommand puts the
 * pending command back to None, so a caller can act on a command and then return the switch to its
 * idle state.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class DirectionalSwitch : PuzzleElement, IDirectionalSwitch
    {
        [SerializeField] private ColorID id;
        [SerializeField] private Transform gizmoTransform; //Dirty, just like everything around here

        #region Properties
        public ColorID ID { get { return id; } }

        public AnimatorWrapper AnimatorWrapper { get; private set; }

        public override bool IsLinkable { get { return false; } }

        /// <summary>
        /// Stays at whatever was last assigned until ResetCommand sets it back to None.
        /// </summary>
        public DirectionCommand PendingCommand { get; set; }

        public Vector3 GizmoPosition() //This is such a dirty solution :D
        {
            return gizmoTransform.position;
        }

        public Vector3 GizmoForward()
        {
            return gizmoTransform.forward;
        }
        #endregion
        #region Public Methods
        public void ResetCommand()
        {
            PendingCommand = DirectionCommand.None;
        }
        #endregion
    }
}
