/*
 * Drives an intro or an outro through one bool Animator parameter. Both routines share Animate.
 * Animate tracks the current direction in isCurrentlyAnimatedIn, so asking for the direction
 * already shown finishes at once. It waits out the entered state's length unless the transition
 * handle reports a skip.
 */
using System.Collections;
using UnityEngine;
using Fenralor.Utils.Injection;

namespace Fenralor.Utils.Flow
{
    /// <summary>
    /// Plays in and out by setting a bool parameter of the Animator beside it, then waits for the clip
    /// that the parameter starts (or until the transition is skipped).
    /// </summary>
    public class AnimatorTransitionable : MonoBehaviour, IManagedTransitionable
    {
        [SerializeField]
        private string parameter = "Visible";

        protected Animator animatorComponent;
        protected int parameterHash;

        public bool isCurrentlyAnimatedIn { get; set; }

        public string Name { get { return name; } }

        protected virtual void Awake()
        {
            // Null when the GameObject has no Animator; Animate then only records the direction.
            animatorComponent = GetComponent<Animator>();
            // Hashed once so that SetBool needs no string lookup on each call.
            parameterHash = Animator.StringToHash(parameter);
        }

        protected virtual void OnDestroy()
        {
        }

        public IEnumerator GetIntroRoutine(ITransitionHandle handle)
        {
            return Animate(true, handle);
        }

        public IEnumerator GetOutroRoutine(ITransitionHandle handle)
        {
            return Animate(false, handle);
        }

        private IEnumerator Animate(bool animateIn, ITransitionHandle handle)
        {
            if (isCurrentlyAnimatedIn == animateIn || animatorComponent == null)
            {
                isCurrentlyAnimatedIn = animateIn;
                yield break;
            }
            isCurrentlyAnimatedIn = animateIn;
            animatorComponent.SetBool(parameterHash, animateIn);
            // One frame lets the Animator react to the new parameter value before the length of
            // its layer 0 state is read.
            yield return null;
            Timer clip = new Timer(animatorComponent.GetCurrentAnimatorStateInfo(0).length);
            while (clip && !handle.IsSkipped)
            {
                yield return null;
            }
        }
    }
}
