using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Game;
using UnityEngine;

namespace Fenralor.Utils.Animations
{
    /// <summary>
    /// Receives the events placed on the clips of the animator beside it (function "OnAnimationEvent")
    /// and passes them on to GlobalEvents as AnimationEventWrapper, where the game interprets them.
    /// </summary>
    public class MecanimAnimationEvents : MonoBehaviour
    {
        protected void OnAnimationEvent(AnimationEvent animationEvent)
        {
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke(new AnimationEventWrapper
            {
                stringParameter = animationEvent.stringParameter,
                objectReferenceParameter = animationEvent.objectReferenceParameter
            });
        }
    }
}
