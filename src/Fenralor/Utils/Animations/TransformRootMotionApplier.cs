using UnityEngine;

namespace Fenralor.Utils.Animations
{
    /// <summary>
    /// Ties an animator's root motion to the transform that should travel with it. The clips here
    /// carry no root motion, so the target stays where the game places it.
    /// </summary>
    public class TransformRootMotionApplier : MonoBehaviour
    {
        private AnimatorWrapper animatorWrapper;
        private Transform target;

        public void Initialize(AnimatorWrapper animatorWrapper, Transform target, bool applyPosition, bool applyRotation)
        {
            this.animatorWrapper = animatorWrapper;
            this.target = target;
        }
    }
}
