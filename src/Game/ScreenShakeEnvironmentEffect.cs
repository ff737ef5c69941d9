/*
 * Adds one camera shake through CameraShakeService once the sequence time reaches the delay, keyed
 * by this instance's hash code, and stops it on Dispose or SwitchToEndState. The Duration is the
 * shake's own duration, so a shake can set the length of the sequence.
 */
using Fenralor.Utils;
using Fenralor.Utils.Services;
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class ScreenShakeEnvironmentEffect : IEnvironmentEffectElement, IDisposable
    {
        #region SERIALIZABLE
        [SerializeField] private float delay;
        [SerializeField] private CameraShakeService.ShakeData shakeData;
        #endregion
        private CameraShakeService camShakeService;
        private bool triggered;

        public float Delay
        {
            get
            {
                return delay;
            }
        }

        public float Duration
        {
            get
            {
                return shakeData.Duration;
            }
        }

        public void Start()
        {
            AssignService();
            triggered = false;
        }

        public void Update(Transform effectHolder, float time)
        {
            if (time < delay || triggered)
            {
                return;
            }
            // The triggered flag limits this to one AddShake per Start.
            camShakeService.AddShake(shakeData, GetHashCode());
            triggered = true;
        }

        public void Dispose()
        {
            AssignService();
            camShakeService.StopShake(GetHashCode());
        }

        public void SwitchToEndState(Transform effectHolder)
        {
            AssignService();
            camShakeService.StopShake(this);
        }

        /// <summary>
        /// The service is fetched lazily because Dispose and SwitchToEndState can be called without
        /// Start.
        /// </summary>
        private void AssignService()
        {
            if (camShakeService == null)
            {
                camShakeService = GlobalServiceLocator.Instance.Get<CameraShakeService>();
            }
        }
    }
}
