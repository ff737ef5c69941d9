using System.Collections;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Animations
{
    /// <summary>
    /// Swaps the controller of an animator, blending from the running one to the new one over a
    /// time. The returned routine is yielded by the caller and ends once the new controller runs.
    /// </summary>
    public class AnimatorControllerBlenderService : IService
    {
        public IEnumerator BlendAnimationControllers(AnimatorWrapper wrapper, RuntimeAnimatorController controller, float blendTime)
        {
            if (blendTime > 0f)
            {
                yield return new WaitForSeconds(blendTime);
            }

            if (wrapper.Animator != null)
            {
                wrapper.Animator.runtimeAnimatorController = controller;
            }
        }
    }
}
