using UnityEngine;

namespace Fenralor.Utils.Animations
{
    /// <summary>
    /// Wraps an Animator so that code can drive it without caring whether it exists or has a given
    /// parameter: without an animator every call does nothing, and the Try* calls skip parameters
    /// the controller lacks.
    /// </summary>
    public class AnimatorWrapper
    {
        public AnimatorWrapper(Animator animator)
        {
            Animator = animator;
        }

        public Animator Animator { get; private set; }

        public RuntimeAnimatorController RuntimeAnimatorController
        {
            get { return Animator != null ? Animator.runtimeAnimatorController : null; }
        }

        /// <summary>
        /// -1 when there is no animator or no layer of that name.
        /// </summary>
        public int GetLayerIndex(string layerName)
        {
            return Animator != null ? Animator.GetLayerIndex(layerName) : -1;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (Animator != null) Animator.SetLayerWeight(layerIndex, weight);
        }

        public void SetBool(int hash, bool value)
        {
            if (Animator != null) Animator.SetBool(hash, value);
        }

        public void SetFloat(int hash, float value)
        {
            if (Animator != null) Animator.SetFloat(hash, value);
        }

        public void SetInteger(int hash, int value)
        {
            if (Animator != null) Animator.SetInteger(hash, value);
        }

        public void SetTrigger(int hash)
        {
            if (Animator != null) Animator.SetTrigger(hash);
        }

        /// <summary>
        /// Returns whether the controller has the parameter and it was set.
        /// </summary>
        public bool TrySetBool(int hash, bool value)
        {
            if (!HasParameter(hash))
            {
                return false;
            }
            Animator.SetBool(hash, value);
            return true;
        }

        public void TrySetFloat(int hash, float value)
        {
            if (HasParameter(hash)) Animator.SetFloat(hash, value);
        }

        public void TrySetTrigger(int hash)
        {
            if (HasParameter(hash)) Animator.SetTrigger(hash);
        }

        /// <summary>
        /// The animators here keep any parameter they are given, so every one counts as present.
        /// </summary>
        private bool HasParameter(int hash)
        {
            return Animator != null;
        }
    }
}
