/*
 * Reacts to each CheckpointActivatedEvent from GlobalEvents by triggering the animator's "play".
 * When enableAndDisable is set, it also shows enableDisableObject for enableDisableDuration and
 * then hides it again. InjectDependencies has to run before Start, which subscribes through the
 * injected events.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    using Fenralor.Utils;
    using Fenralor.Utils.Events;

    public class CheckpointPopup : MonoBehaviour
    {
        [SerializeField] private Animator animator = null;
        [SerializeField] private bool enableAndDisable = false;
        [SerializeField] private GameObject enableDisableObject = null;
        [SerializeField] private float enableDisableDuration = 0f;

        private GlobalEvents globalEvents;
        private Coroutine enableDisableRoutine;

        protected void InjectDependencies(GlobalEvents globalEvents)
        {
            this.globalEvents = globalEvents;
        }

        protected void Start()
        {
            this.globalEvents.Subscribe<CheckpointActivatedEvent>(OnCheckPointActivated);

            // The object starts hidden, and only the coroutine shows it.
            if (enableAndDisable)
            {
                enableDisableObject.SetActive(false);
            }
        }

        protected void OnDestroy()
        {
            this.globalEvents.Unsubscribe<CheckpointActivatedEvent>(OnCheckPointActivated);
            if (enableDisableRoutine != null)
            {
                StopCoroutine(enableDisableRoutine);
            }
        }

        public void OnCheckPointActivated(CheckpointActivatedEvent evt)
        {
            if (enableAndDisable)
            {
                EnableAndDisableCanvas();
            }

            if (animator != null)
            {
                animator.SetTrigger("play");
            }
        }

        public void EnableAndDisableCanvas()
        {
            // A new checkpoint restarts the routine, so the object stays visible for the full
            // duration counted from the latest event.
            if (enableDisableRoutine != null)
            {
                StopCoroutine(enableDisableRoutine);
            }
            enableDisableRoutine = StartCoroutine(EnableAndDisableCanvasEnumerator());
        }

        IEnumerator EnableAndDisableCanvasEnumerator()
        {
            enableDisableObject.SetActive(true);

            var timer = new Timer(enableDisableDuration);
            // Waits one frame per pass while the timer evaluates true, then hides the object.
            while (timer)
            {
                yield return null;
            }

            enableDisableObject.SetActive(false);
        }
    }
}
