/*
 * Switch puzzle element keyed by colour ID whose on state toggles two optional art objects and,
 * once it exists, an animator bool. Awake seeds the state from startOn, then builds the
 * AnimatorWrapper and pushes the state to it directly. Forward is reversed relative to the base
 * element, and the gizmo helpers read from GizmoRoot.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;

namespace Game
{
    public class ElectricalSwitch : PuzzleElement, IManipulableSwitch
    {
        [SerializeField] private ColorID id;
        [SerializeField] private GameObject switchOnArtEffect;
        [SerializeField] private GameObject switchOffArtEffect;
        [SerializeField] private Animator switchAnimator;
        [SerializeField] private Transform gizmoRoot; //Dirty, just like everything around here
        [SerializeField] private bool startOn;

        private bool isOn;//Source of truth by default
        private AnimatorWrapper animatorWrapper;

        #region Properties

        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

        public ColorID ID { get { return id; } }

        public AnimatorWrapper AnimatorWrapper { get { return animatorWrapper; } }

        public bool StartOn { get { return startOn; } }

        public Transform GizmoRoot { get { return gizmoRoot; } }

        public Vector3 GizmoPosition() //This is such a dirty solution :D
        {
            return GizmoRoot.position;
        }

        public Vector3 GizmoForward()
        {
            return GizmoRoot.forward;
        }


        public bool FirstTimeUse { get; set; }
        public override Vector3 Forward
        {
            get
            {
                // Negates the base forward, so anything using Forward sees the opposite of the
                // base element's direction.
                return -base.Forward;
            }
        }

        public bool IsOn
        {
            get
            {
                return isOn;
            }
            set
            {
                // Only a real change reaches the visuals; assigning the current value does
                // nothing.
                if (isOn != value) //Dirty!
                {
                    isOn = value;

                    if (switchOnArtEffect) switchOnArtEffect.SetActive(isOn);
                    if (switchOffArtEffect) switchOffArtEffect.SetActive(!isOn);
                    // Skipped during Awake's first assignment, because the wrapper is created only
                    // afterwards.
                    if (AnimatorWrapper != null) AnimatorWrapper.SetBool(AnimationConstants.SWITCH_ON_HASH, isOn);
                }
            }
        }
        #endregion

        #region Base Overrides
        protected override void Awake()
        {
            base.Awake();
            // Forces isOn to the opposite of startOn so the next assignment passes the change
            // check and sets both art objects; e.g. with startOn true, isOn becomes false, then
            // IsOn = true shows the on effect and hides the off effect.
            isOn = !startOn;
            IsOn = startOn;
            // Created after the initial IsOn assignment, so the animator does not receive the
            // starting state through the setter; it is passed directly below.
            animatorWrapper = new AnimatorWrapper(switchAnimator);
            animatorWrapper.SetBool(AnimationConstants.SWITCH_ON_HASH, isOn);
        }
        #endregion
    }
}
