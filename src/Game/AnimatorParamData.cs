using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A clip that another animated object plays alongside the main one, such as a pushed box or a
    /// floating platform; an optional follow-up clip plays once the first has ended.
    /// </summary>
    public struct AnimatorParamData
    {
        private readonly AnimatorWrapper wrapper;
        private readonly BiomechanicStateHandler stateHandler;
        private readonly int hash;
        private readonly int followUpHash;

        public AnimatorParamData(AnimatorWrapper wrapper, BiomechanicStateHandler stateHandler, int hash)
            : this(wrapper, stateHandler, hash, 0)
        {
        }

        public AnimatorParamData(AnimatorWrapper wrapper, BiomechanicStateHandler stateHandler, int hash, int followUpHash)
        {
            this.wrapper = wrapper;
            this.stateHandler = stateHandler;
            this.hash = hash;
            this.followUpHash = followUpHash;
        }

        /// <summary>
        /// The follow-up needs the state handler to know when the first clip ends.
        /// </summary>
        public void Play()
        {
            if (wrapper == null)
            {
                return;
            }
            if (followUpHash != 0 && stateHandler != null)
            {
                AnimatorWrapper target = wrapper;
                BiomechanicStateHandler handler = stateHandler;
                int first = hash, next = followUpHash;
                bool inClip = false;
                BiomechanicStateHandler.CharacterStateChangedHandler onState = null;
                onState = state =>
                {
                    if (Animator.StringToHash(state) == first)
                    {
                        inClip = true;
                    }
                    else if (inClip)
                    {
                        handler.BiomechanicStateEnteredEvent -= onState;
                        target.SetTrigger(next);
                    }
                };
                handler.BiomechanicStateEnteredEvent += onState;
            }
            wrapper.SetTrigger(hash);
        }
    }
}
