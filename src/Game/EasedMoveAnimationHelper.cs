/*
 * Moves a puzzle element's base transform to one fixed destination with a sine ease-in-out,
 * running as a coroutine on that element, and calls a callback on arrival. Duration grows with
 * distance at SECONDS_PER_METER, and each Animate call starts a new move from wherever the
 * transform is at that moment.
 */
using System;
using System.Collections;
using UnityEngine;
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class EasedMoveAnimationHelper : IAnimator
    {
        private const float SECONDS_PER_METER = 1;

        private readonly PuzzleElement lift;
        private readonly Vector3 destination;

        public EasedMoveAnimationHelper(PuzzleElement lift, Vector3 destination)
        {
            this.lift = lift;
            this.destination = destination;
        }

        public void Animate(Action finishedCallback)
        {
            // Stops every coroutine on the element, not only an earlier move, so two moves never
            // fight over the position.
            lift.StopAllCoroutines();

            lift.StartCoroutine(AnimateTo(destination, finishedCallback));
        }

        public void Dispose()
        {
        }

        private IEnumerator AnimateTo(Vector3 destination, Action finishedCallback)
        {
            Vector3 start = lift.BaseTransform.position;
            // Duration is distance times one second per metre, e.g. a 3 m move lasts 3 s.
            Timer timer = new Timer(SECONDS_PER_METER * Vector3.Distance(start, destination));
            while (timer)
            {   
                yield return null;

                float easedProgress = Easing.EaseInOutSine(0, 1, timer.progress);
                lift.BaseTransform.position = Vector3.Lerp(start, destination, easedProgress);
            }
            // Sets the exact destination after the loop, since the last eased frame may stop short
            // of full progress, and only then reports completion.
            lift.BaseTransform.position = destination;
            finishedCallback.Invoke();
        }
    }
}
