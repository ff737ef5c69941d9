/*
 * Builds the mixer macro service from a mapping asset loaded from Resources at
 * "Audio/AudioMixerMacroMapping", plus the mixer, Unity callback and coroutine services taken from
 * the given locator.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.Services;
using Fenralor.Utils.Services.Internal;
using UnityEngine;

namespace Game
{
    public class AudioMixerMacroServiceFactory : IServiceFactory<AudioMixerMacroService>
    {
        public AudioMixerMacroService Construct(IServiceLocator serviceLocator)
        {
            var audioMixerMacroMapping = Resources.Load<AudioMixerMacroMapping>("Audio/AudioMixerMacroMapping");
            return new AudioMixerMacroService(audioMixerMacroMapping, serviceLocator.Get<AudioMixerService>(), serviceLocator.Get<Fenralor.Utils.UnityCallbackService>(), serviceLocator.Get<Fenralor.Utils.CoroutineService>());
        }
    }
}
