/*
 * While the audio listener stands inside this object's bounds, this pushes two serialized weights
 * to the mixer macro service every frame, one for the "InsideOutside" macro and one for the
 * "RoomSize" macro. Nothing is written while the listener is outside, so the weights from the last
 * trigger that contained it stay in effect.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(BoundsTrigger))]
    public class AmbienceSettingsTrigger : MonoBehaviour
    {
        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float insideOutside = 1.0f;
        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float roomSize = 1.0f;
        private AudioMixerMacroService audioMixerMacroService;
        private AudioListenerService audioListenerService;
        private BoundsTrigger boundsTrigger;

        /// <summary>
        /// Checked each frame against the listener's current position, so a move of either the
        /// listener or the bounds takes effect at once.
        /// </summary>
        private bool Inside => boundsTrigger.Contains(audioListenerService.Listener.transform.position);

        protected void Awake()
        {
            audioMixerMacroService = GlobalServiceLocator.Instance.Get<AudioMixerMacroService>();
            audioListenerService = GlobalServiceLocator.Instance.Get<AudioListenerService>();

            boundsTrigger = GetComponent<BoundsTrigger>();
        }

        protected void Update()
        {
            if (!Inside) return;

            SetInsideOutsideWeight();
            SetRoomSizeWeight();
        }

        private void SetInsideOutsideWeight()
        {
            audioMixerMacroService.SetMacroWeight("InsideOutside", insideOutside);
        }

        private void SetRoomSizeWeight()
        {
            audioMixerMacroService.SetMacroWeight("RoomSize", roomSize);
        }
    }
}
