using System.Collections;
using Fenralor.Utils.Events;
using UnityEngine;

namespace Fenralor.Utils.Cutscene
{
    /// <summary>
    /// A cutscene placed in the scene from its prefab: Run announces its start on the given channel,
    /// plays for its duration and then announces its end and removes itself.
    /// </summary>
    public class CutsceneSequence : MonoBehaviour
    {
        [SerializeField]
        private float duration = 1f;

        public void Run(CoroutineService coroutineService, IEventDispatcher communicationChannel)
        {
            coroutineService.StartCoroutine(Play(communicationChannel), this, name);
        }

        private IEnumerator Play(IEventDispatcher communicationChannel)
        {
            communicationChannel.Invoke(new CutsceneStartEvent(this));
            yield return new WaitForSeconds(duration);
            communicationChannel.Invoke(new CutsceneEndEvent(this));
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A cutscene is about to play (the playing flag its senders pass is not kept).
    /// </summary>
    public class CutsceneEvent : IEvent
    {
        public CutsceneEvent(CutsceneSequence cutscene, bool playing)
        {
            Cutscene = cutscene;
        }

        public CutsceneSequence Cutscene { get; private set; }
    }

    public class CutsceneStartEvent : IEvent
    {
        public CutsceneStartEvent(CutsceneSequence sequence)
        {
            Sequence = sequence;
        }

        public CutsceneSequence Sequence { get; private set; }
    }

    /// <summary>
    /// The cutscene has ended; the sequence is null when there was none to play.
    /// </summary>
    public class CutsceneEndEvent : IEvent
    {
        public CutsceneEndEvent(object sequence)
        {
            Sequence = sequence as CutsceneSequence;
        }

        public CutsceneSequence Sequence { get; private set; }
    }
}
