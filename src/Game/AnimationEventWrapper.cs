using Fenralor.Utils.Events;

namespace Game
{
    /// <summary>
    /// An animation event from a clip (or one raised in code), as sent on GlobalEvents.
    /// </summary>
    public class AnimationEventWrapper : IEvent
    {
        public string stringParameter { get; set; }
        public UnityEngine.Object objectReferenceParameter { get; set; }
    }
}
