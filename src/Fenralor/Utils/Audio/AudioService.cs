using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// Creates the game's audio implementations (Resources/Audio/NAME), each once per identifier and
    /// with a channel of its own; on a scene load it drops those that are ready for cleanup.
    /// </summary>
    public class AudioService : IService
    {
        private const string AUDIO_PATH = "Audio/";
        private readonly Dictionary<string, AudioImpl> implementations = new Dictionary<string, AudioImpl>();

        public AudioService()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        /// <summary>
        /// The implementation of that asset name under the identifier (the name by default), created
        /// on the first call; null when there is no such asset.
        /// </summary>
        public AudioImpl GetOrCreate(string implementationName, string identifier = null)
        {
            identifier = identifier ?? implementationName;
            AudioImpl implementation;
            if (implementations.TryGetValue(identifier, out implementation))
            {
                return implementation;
            }
            AudioImpl asset = Resources.Load<AudioImpl>(AUDIO_PATH + implementationName);
            if (asset == null)
            {
                Debug.LogError("[AudioService] No audio implementation " + implementationName);
                return null;
            }
            implementation = Object.Instantiate(asset);
            implementation.name = identifier;
            var channel = new GameObject("Audio " + identifier).AddComponent<ChanneledAudio>();
            Object.DontDestroyOnLoad(channel.gameObject);
            channel.Init();
            implementations[identifier] = implementation;
            implementation.Init(channel, this);
            return implementation;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            foreach (var pair in new List<KeyValuePair<string, AudioImpl>>(implementations))
            {
                if (pair.Value.ReadyForCleanup)
                {
                    pair.Value.OnCleanup();
                    implementations.Remove(pair.Key);
                }
            }
        }
    }
}
