using UnityEngine;

namespace Fenralor.Utils.Actors
{
    /// <summary>
    /// Reports the states the character's animator enters, by name, so game code can wait for a clip
    /// to start or for the character to be back in "Idle".
    /// </summary>
    public class BiomechanicStateHandler : MonoBehaviour
    {
        public delegate void CharacterStateChangedHandler(string state);

        public event CharacterStateChangedHandler BiomechanicStateEnteredEvent;

        /// <summary>
        /// Listens to the animator on this object or below it.
        /// </summary>
        protected void Awake()
        {
            Animator animator = GetComponentInChildren<Animator>();
            if (animator != null)
            {
                var listener = ScriptableObject.CreateInstance<StateListener>();
                listener.handler = this;
                animator.AddBehaviour(listener);
            }
        }

        private void StateEntered(string state)
        {
            if (BiomechanicStateEnteredEvent != null)
            {
                BiomechanicStateEnteredEvent(state);
            }
        }

        private class StateListener : StateMachineBehaviour
        {
            public BiomechanicStateHandler handler;

            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                if (handler)
                {
                    handler.StateEntered(animator.CurrentStateName);
                }
            }
        }
    }
}
