/*
 * Surface that acts as a switchable moving platform. It builds two eased move animators, one from
 * its scene position and one from that position shifted along worldDirection by startOffset, and
 * IsOn selects which one Animator returns. It starts at the shifted position, is always linkable
 * and never blocks.
 */
using Fenralor.Utils.Animations;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class SurfaceLift : Surface, ISwitchable, IMovingPlatform, IPuzzleObjectProperty
    {
        [SerializeField]
        private ColorID id;

        [SerializeField]
        private float startOffset;

        [SerializeField]
        private Vector3 worldDirection = Vector3.up;

        private EasedMoveAnimationHelper onAnimator;
        private EasedMoveAnimationHelper offAnimator;

        private bool isOn;

        public override bool IsLinkable
        {
            get { return true; }
        }

        public override bool IsBlocking
        {
            get { return false; }
        }

        public IAnimator Animator
        {
            get { return isOn ? onAnimator : offAnimator; }
        }

        public ColorID ID
        {
            get { return id; }
        }

        public Transform parentingPlatform
        {
            get { return BaseTransform; }
        }

        public Transform OverrideParent
        {
            get { return null; }
        }

        /// <summary>
        /// Setting IsOn only changes which animator is returned; it does not move the lift.
        /// </summary>
        public bool IsOn
        {
            get { return isOn; }
            set
            {
                isOn = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            onAnimator = new EasedMoveAnimationHelper(this, baseTransform.position);
            // For example, a lift placed at y 5 with direction up and startOffset -2 gets
            // onAnimator built with y 5, and offAnimator and its starting position at y 3.
            offAnimator = new EasedMoveAnimationHelper(this, baseTransform.position + worldDirection * startOffset);

            // This must run after both animators are built, because onAnimator takes the position
            // before it is shifted.
            baseTransform.position = baseTransform.position + worldDirection * startOffset;
        }
    }
}
