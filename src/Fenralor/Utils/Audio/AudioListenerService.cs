using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// The scene's listener (on the camera that hears): the enabled AudioListener found, looked for
    /// again once the one held is gone.
    /// </summary>
    public class AudioListenerService : IService
    {
        private AudioListener listener;

        public AudioListener Listener
        {
            get
            {
                if (listener == null || !listener.enabled)
                {
                    listener = Object.FindObjectOfType<AudioListener>();
                }
                return listener;
            }
        }
    }
}
