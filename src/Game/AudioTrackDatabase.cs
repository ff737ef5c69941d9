/*
 * Serialized asset holding a music asset, inside and outside ambience assets and one fade
 * duration, all editable in the Unity inspector.
 */
using Fenralor.Utils.Audio;
using UnityEngine;

namespace Game
{
    public class AudioTrackDatabase : ScriptableObject
    {
        [SerializeField]
        private AudioAsset musicAsset;
        [SerializeField]
        private AudioAsset ambienceInsideAsset;
        [SerializeField]
        private AudioAsset ambienceOutsideAsset;
        [SerializeField]
        private float assetsFadeDuration;
    }
}
