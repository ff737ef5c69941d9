using System.Collections.Generic;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// The game's audio mixer: the values of its exposed parameters (group volumes in dB, effect
    /// amounts), by name.
    /// </summary>
    public class AudioMixerService : IService
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetFloat(string parameter, float value)
        {
            parameters[parameter] = value;
        }

        /// <summary>
        /// False, with value 0, for a parameter never set.
        /// </summary>
        public bool GetFloat(string parameter, out float value)
        {
            return parameters.TryGetValue(parameter, out value);
        }
    }
}
