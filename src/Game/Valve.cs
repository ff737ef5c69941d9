/*
 * Switch element for a valve. It exposes its color ID, starting state and graphic object to code
 * that handles switches, and takes its gizmo placement from a separate transform. It is never
 * linkable and has no animator wrapper.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class Valve : PuzzleElement, IManipulableSwitch, ISwitch, IGizmo, IPuzzleObjectProperty
    {
        [SerializeField]
        private ColorID id;

        [SerializeField]
        private bool startOn;

        [SerializeField]
        private Transform valveGraphic;

        [SerializeField]
        private Transform gizmoRoot;

        public override bool IsLinkable
        {
            get { return false; }
        }

        public ColorID ID
        {
            get { return id; }
        }

        public bool StartOn
        {
            get { return startOn; }
        }

        /// <summary>
        /// IsOn is not set from startOn here; it starts false until something assigns it.
        /// </summary>
        public bool IsOn
        {
            get; set; }

        public GameObject LeverObject
        {
            // The valve graphic doubles as the lever object for manipulation.
            get { return valveGraphic.gameObject; }
        }

        public Fenralor.Utils.Animations.AnimatorWrapper AnimatorWrapper
        {
            get
            {
                // Valves return null here.
                return null;
            }
        }

        public bool FirstTimeUse
        {
            get; set;
        }

        public Vector3 GizmoPosition()
        {
            return gizmoRoot.position;
        }

        public Vector3 GizmoForward()
        {
            return gizmoRoot.forward;
        }
    }
}
