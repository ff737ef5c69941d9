/*
 * Pulses the Image's alpha with an eased ping-pong. The pulse peak eases toward 1 after StartGlow
 * and toward 0 after StopGlow. After StopGlow, once alpha is approximately 0, the component and
 * its Image switch themselves off.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils.Animations;

namespace Game
{
    public class Glow : MonoBehaviour
    {
        private Image image;

        private float currentGlow = 1f;
        private float targetGlow = 1f;
        private bool stop = false;

        protected void Awake()
        {
            image = GetComponent<Image>();
        }


        protected void Update()
        {
            // currentGlow is the ping-pong length. At 1, value rises from 0 to 1 over half a
            // second and falls back, and Easing.EaseInCubic(0, 1, value) shapes it into alpha. As
            // currentGlow drops toward 0, the pulse shrinks.
            currentGlow = Mathf.Lerp(currentGlow, targetGlow, Time.deltaTime * 2);
            Color color = image.color;
            float value = Mathf.PingPong(Time.time * 2, currentGlow);
            color.a = Easing.EaseInCubic(0, 1, value);
            image.color = color;
            if (stop && Mathf.Approximately(color.a, 0f))
            {
                enabled = false;
                image.enabled = false;
            }
        }

        /// <summary>
        /// This clears stop, so the glow keeps running until the next StopGlow.
        /// </summary>
        public void StartGlow()
        {
            targetGlow = 1f;
            stop = false;
            enabled = true;
            image.enabled = true;
             
        }

        public void StopGlow()
        {
            targetGlow = 0f;
            stop = true;
        }
    }
}
