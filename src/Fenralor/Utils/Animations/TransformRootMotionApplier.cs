using UnityEngine;

namespace Fenralor.Utils.Animations
{
    /// <summary>
    /// Ties an animator's root motion to the transform that should travel with it: each frame the
    /// animator moves, the target is moved by that much instead of the animated model.
    /// </summary>
    public class TransformRootMotionApplier : MonoBehaviour
    {
        private AnimatorWrapper animatorWrapper;
        private Transform target;
        private bool applyPosition;

        public void Initialize(AnimatorWrapper animatorWrapper, Transform target, bool applyPosition, bool applyRotation)
        {
            this.animatorWrapper = animatorWrapper;
            this.target = target;
            this.applyPosition = applyPosition;
        }

        private void OnAnimatorMove()
        {
            if (target != null && applyPosition)
            {
                target.position += animatorWrapper.Animator.deltaPosition;
            }
        }
    }
}
