/*
 * Lift that moves between an offset start and its placed position. Awake stores the placed
 * position as the on destination and the offset one as the off destination, then moves the lift to
 * the offset. Animator hands out the helper that matches the current IsOn, which only stores the
 * flag.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class Lift : PuzzleElement, ISwitchable
    {
        [SerializeField] private ColorID id;

        [SerializeField] private float startOffset;

		[SerializeField]Vector3 worldDirection = Vector3.up;

		private EasedMoveAnimationHelper onAnimator;
        private EasedMoveAnimationHelper offAnimator;

        private bool isOn;

        #region Properties
        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

        public override bool IsBlocking
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reads isOn at call time, so the helper returned follows the latest IsOn assignment.
        /// </summary>
        public IAnimator Animator { get { return !isOn ? offAnimator : onAnimator; } }
        public ColorID ID { get { return id; } }

        public bool IsOn
        {
            get
            {
                return isOn;
            }
            set
            {
                isOn = value;
            }
        }
        #endregion
        protected override void Awake()
        {
            base.Awake();
            onAnimator = new EasedMoveAnimationHelper(this, baseTransform.position);
            // E.g. placed at y 0 with worldDirection up and startOffset 2, the off position is y 2
            // and the lift starts there.
            offAnimator = new EasedMoveAnimationHelper(this, baseTransform.position + worldDirection * startOffset);
            baseTransform.position = baseTransform.position + worldDirection * startOffset;
        }
    }
}
