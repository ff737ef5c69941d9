using System;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Plays one clip on an animated object and reports when it has ended: the clip's trigger is
    /// set, and the object's state handler tells when the animator has entered the clip's state
    /// and then left it. Other animators (a switch, a pushed box) can be set going with it.
    /// Without an animator or state handler the clip counts as played at once.
    /// </summary>
    public class AnimationHelper : IDisposable
    {
        private readonly IAnimated animated;
        private readonly int hash;
        private readonly AnimatorWrapper secondary;
        private readonly AnimatorParamData? firstData;
        private readonly AnimatorParamData? secondData;
        private readonly GameObject carried;
        private readonly GameObject secondCarried;

        private BiomechanicStateHandler handler;
        private Action finished;
        private Action started;
        private bool inClip;

        public AnimationHelper(IAnimated animated, int hash)
        {
            this.animated = animated;
            this.hash = hash;
        }

        /// <summary>
        /// The secondary animator plays the same clip.
        /// </summary>
        public AnimationHelper(IAnimated animated, int hash, AnimatorWrapper secondary) : this(animated, hash)
        {
            this.secondary = secondary;
        }

        public AnimationHelper(IAnimated animated, int hash, AnimatorParamData? firstData, AnimatorParamData? secondData) : this(animated, hash)
        {
            this.firstData = firstData;
            this.secondData = secondData;
        }

        public AnimationHelper(IAnimated animated, int hash, AnimatorParamData data) : this(animated, hash, data, null)
        {
        }

        /// <summary>
        /// The given objects are picked up by the clip: once it ends they are carried by the
        /// animated object's graphic.
        /// </summary>
        public AnimationHelper(IAnimated animated, int hash, GameObject carried, GameObject secondCarried) : this(animated, hash)
        {
            this.carried = carried;
            this.secondCarried = secondCarried;
        }

        /// <summary>
        /// finishedCallback runs when the clip has ended, startedCallback (optional) when it begins.
        /// The helper can be played again, also from its own finished callback.
        /// </summary>
        public void Animate(Action finishedCallback, Action startedCallback = null)
        {
            finished = finishedCallback;
            started = startedCallback;
            inClip = false;

            AnimatorWrapper wrapper = animated.AnimatorWrapper;
            handler = animated.StateHandler;
            bool canWait = handler != null && wrapper != null && wrapper.Animator != null;
            if (canWait)
            {
                handler.BiomechanicStateEnteredEvent += OnStateEntered;
            }

            if (firstData.HasValue) firstData.Value.Play();
            if (secondData.HasValue) secondData.Value.Play();
            if (secondary != null) secondary.SetTrigger(hash);
            if (wrapper != null) wrapper.SetTrigger(hash);

            if (!canWait)
            {
                if (started != null) started();
                Finish();
            }
        }

        public void Dispose()
        {
            Unsubscribe();
            finished = null;
            started = null;
        }

        private void OnStateEntered(string state)
        {
            if (Animator.StringToHash(state) == hash)
            {
                inClip = true;
                if (started != null) started();
            }
            else if (inClip)
            {
                Finish();
            }
        }

        private void Finish()
        {
            Unsubscribe();
            Carry(carried);
            Carry(secondCarried);

            Action callback = finished;
            finished = null;
            if (callback != null)
            {
                callback();
            }
        }

        private void Carry(GameObject item)
        {
            AnimatorWrapper wrapper = animated.AnimatorWrapper;
            if (item != null && wrapper != null && wrapper.Animator != null)
            {
                item.transform.SetParent(wrapper.Animator.transform, true);
            }
        }

        private void Unsubscribe()
        {
            if (handler != null)
            {
                handler.BiomechanicStateEnteredEvent -= OnStateEntered;
            }
        }
    }
}
