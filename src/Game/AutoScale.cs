/*
 * Pulses the object's local scale between its start and 1.2 times that, eased, on unscaled time.
 */
using UnityEngine;
using Fenralor.Utils.Animations;

namespace Game
{
    public class AutoScale : MonoBehaviour
    {
        private Vector3 startScale;
        private Vector3 targetScale;

        private float speed = 0.3f;

        void Start()
        {
            startScale = transform.localScale;
            targetScale = startScale * 1.2f;
        }

        void Update()
        {
            // One half-cycle takes 0.3 s. At 0.45 s PingPong gives 0.15, so value is 0.5.
            float value = Mathf.PingPong(Time.unscaledTime, speed) / speed;

            value = Easing.EaseInOutCubic(0, 1, value);

            transform.localScale = Vector3.Lerp(startScale, targetScale, value);
        }
    }
}
