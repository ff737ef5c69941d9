/*
 * Starts a set of EnvironmentEffectSequence components in response to bounds messages, global
 * events or animation events. It moves them straight to their end state during replays, when a
 * checkpoint exists for a cutscene-end trigger, and when a matching cutscene ends. Start waits
 * until the world graph exists before subscribing. OnEvent filters events by interaction, cutscene
 * name, and either listed breakable objects or the configured event type. It unsubscribes itself
 * after its first match, so the sequences run once from that source. Bounds and animation triggers
 * can run the sequences again.
 */
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class EnvironmentEffectTrigger : MonoBehaviour
    {
        #region SERIALIZABLE
        [SerializeField] private bool onBoundsTriggerEnter;
        [SerializeField] private bool onBoundsTriggerExit;
        [SerializeField] private bool onEvent;
        [SerializeField] private bool onAnimationEvent;
        [SerializeField] private string animationEventTrigger;
        [SerializeField] [TypeDropdown(typeof(IEvent))] private string eventType;
        [SerializeField] private bool syncWithCutscene;
        [SerializeField] private string cutsceneName;
        [SerializeField] private List<PuzzleElement> eventObjects;
        [SerializeField] private EnvironmentEffectSequence[] sequences;
        #endregion
        private GlobalEvents globalEvents;
        private ReplayService replayService;
        private bool syncStartWithEnd;

        protected void Awake()
        {
            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            replayService = GlobalServiceLocator.Instance.Get<ReplayService>();
        }

        /// <summary>
        /// Returning IEnumerator makes Unity run Start as a coroutine, checking once per frame
        /// until the graph exists.
        /// </summary>
        protected IEnumerator Start()
        {
            while (GlobalServiceLocator.Instance.Get<World>().Graph == null)
            {
                yield return null;
            }

            var player = GlobalServiceLocator.Instance.Get<Player>();

            if (syncWithCutscene)
            {
                globalEvents.Subscribe<CutsceneEndEvent>(OnCutsceneEnd);
            }

            // During a replay the sequences are set to their end state, but the subscriptions
            // below are still made.
            if(replayService.IsReplay)
            {
                for (int i = 0; i < sequences.Length; i++)
                {
                    sequences[i].SwitchToEndState();
                }
            }

            if (onEvent)
            {
                // When a checkpoint already exists and the trigger is a cutscene end, the
                // sequences jump to their end state and no event subscription is made.
                if (player.Checkpoints.Count > 0 && eventType.IsOfType(typeof(CutsceneEndEvent)))
                {
                    for (int i = 0; i < sequences.Length; i++)
                    {
                        sequences[i].SwitchToEndState();
                    }
                }
                else
                {
                    globalEvents.SubscribeToAnyEvent(OnEvent);
                }
            }

            if (onAnimationEvent)
            {
                globalEvents.Subscribe<AnimationEventWrapper>(AnimEvent);
            }
        }

        protected void OnDestroy()
        {
            if (syncWithCutscene)
            {
                globalEvents.Unsubscribe<CutsceneEndEvent>(OnCutsceneEnd);
            }

            // Called whether OnEvent was subscribed or not, and whether or not it has already
            // unsubscribed itself.
            globalEvents.UnsubscribeToAnyEvent(OnEvent);

            if (onAnimationEvent)
            {
                globalEvents.Unsubscribe<AnimationEventWrapper>(AnimEvent);
            }

            for (int i = 0; i < sequences.Length; i++)
            {
                StopCoroutine(RunSequence(sequences[i]));
            }
        }

        protected void OnBoundsTriggerEnter(GameObject go)
        {
            if (onBoundsTriggerEnter)
            {
                RunSequences();
            }
        }

        protected void OnBoundsTriggerExit(GameObject go)
        {
            if (onBoundsTriggerExit)
            {
                RunSequences();
            }
        }

        public void TriggerAll()
        {
            RunSequences();
        }

        private void OnCutsceneEnd(CutsceneEndEvent evt)
        {
            // Only a cutscene start whose name matched cutsceneName sets syncStartWithEnd, so
            // other cutscene ends are ignored and the subscription stays.
            if (!syncStartWithEnd)
            {
                return;
            }
            globalEvents.Unsubscribe<CutsceneEndEvent>(OnCutsceneEnd);

            for (int i = 0; i < sequences.Length; i++)
            {
                sequences[i].SwitchToEndState();
            }
        }

        private void OnEvent(object evt)
        {
            var interactionEvt = evt as IInteractionEvent;

            // Non-interaction events pass only when eventType names the cutscene start or cutscene
            // end type.
            if (interactionEvt == null &&
                !eventType.IsOfType(typeof(CutsceneEndEvent)) &&
                !eventType.IsOfType(typeof(CutsceneStartEvent)))
            {
                return;
            }

            var cutsceneStart = evt as CutsceneStartEvent;

            // A cutscene start whose sequence name does not contain cutsceneName is dropped; an
            // empty cutsceneName accepts any cutscene.
            if (cutsceneStart != null &&
                !string.IsNullOrEmpty(cutsceneName) &&
                !cutsceneStart.Sequence.name.Contains(cutsceneName))
            {
                return;
            }

            if (syncWithCutscene)
            {
                if (cutsceneStart != null &&
                    !string.IsNullOrEmpty(cutsceneName) &&
                    cutsceneStart.Sequence.name.Contains(cutsceneName))
                {
                    syncStartWithEnd = true;
                }
            }

            // When eventObjects is set, eventType is not compared; only an interaction carrying
            // BreakableInfo for a listed breakable fires.
            if (eventObjects.Count > 0)
            {
                // This expects an interaction event here; a cutscene event leaves
                // interactionEvt null and is ignored.
                if (interactionEvt == null || interactionEvt.InteractionInfo == null)
                {
                    return;
                }

                var breakableInfo = interactionEvt.InteractionInfo.Get<BreakableInfo>();
                if (breakableInfo != null && eventObjects.Contains(breakableInfo.Breakable))
                {
                    globalEvents.UnsubscribeToAnyEvent(OnEvent);
                    RunSequences();
                }
            }
            else if (evt.GetType() == eventType.LoadType())
            {
                globalEvents.UnsubscribeToAnyEvent(OnEvent);
                RunSequences();
            }
        }

        private void AnimEvent(AnimationEventWrapper evt)
        {
            // The parameter is compared with == on strings, which is exact and case-sensitive.
            if (onAnimationEvent && evt.stringParameter == animationEventTrigger)
            {
                RunSequences();
            }
        }

        private void RunSequences()
        {
            for (int i = 0; i < sequences.Length; i++)
            {
                // Each sequence gets its own coroutine on this component, so all of them start in
                // the same frame and run side by side.
                StartCoroutine(RunSequence(sequences[i]));
            }
        }

        /// <summary>
        /// Yields on the coroutine the sequence starts, so this wrapper finishes when that run
        /// finishes.
        /// </summary>
        private IEnumerator RunSequence(EnvironmentEffectSequence sequence)
        {
            yield return sequence.Run();
        }
    }
}
