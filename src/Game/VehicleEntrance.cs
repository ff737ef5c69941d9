/*
 * Entrance point on one side of a vehicle. Its position comes from the element's base, while its
 * animator and highlight belong to the linked vehicle, so highlighting the entrance highlights the
 * whole vehicle. It is not linkable and provides a gizmo spot.
 */
using UnityEngine;

namespace Game
{
    public class VehicleEntrance : PuzzleElement, IVehicleEntrance, IHighlighted, IPuzzleObjectProperty, IGizmo
    {
        [SerializeField]
        private Bus vehicle;

        [SerializeField]
        private Transform gizmoSpot;

        [SerializeField]
        private Side side; 

        /// <summary>
        /// The serialized field is typed as Bus but is exposed only as IVehicle.
        /// </summary>
        public IVehicle Vehicle
        {
            get { return vehicle; }
        }

        public override bool IsLinkable
        {
            get { return false; }
        }

        public Vector3 Position
        {
            get { return BasePosition; }
        }

        public Side Side
        {
            get { return side; }
        }

        public Fenralor.Utils.Animations.AnimatorWrapper AnimatorWrapper
        {
            get
            {
                return vehicle.AnimatorWrapper;
            }
        }

        public IHighlightController Highlight
        {
            get
            {
                return vehicle.Highlight;
            }
        }

        public void SetHighlightActive()
        {
            // The active entrance gets full highlight, and the inactive one falls back to medium
            // rather than off.
            Highlight.SetHighlightLevel(HighlightLevel.Full); ;
        }

        public void SetHighlightInactive()
        {
            Highlight.SetHighlightLevel(HighlightLevel.Medium); ;
        }

        public Vector3 GizmoPosition()
        {
            return gizmoSpot.position;
        }

        public Vector3 GizmoForward()
        {
            return gizmoSpot.forward;
        }
    }
}
