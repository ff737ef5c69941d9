/*
 * Instantiates a prefab, loaded from a GUID resource string, as a child of the sequence's
 * transform once the time reaches the delay. With a positive duration, it destroys the instance
 * when the time reaches that duration. Dispose removes the instance unless it was already removed.
 * SwitchToEndState spawns a zero-duration prefab at once.
 */
using Fenralor.Utils;
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class SpawnEnvironmentEffect : IEnvironmentEffectElement, IDisposable
    {
        #region SERIALIZABLE
        [SerializeField] [GUIDResource(typeof(GameObject))] private string gameObject;
        [SerializeField] private Vector3 positionOffset;
        [SerializeField] private Vector3 rotation;
        [SerializeField] private float delay;
        [SerializeField] private float duration;
        #endregion
        private GameObject prefab;
        private GameObject instance;
        private bool spawned;
        private bool destroyed;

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
                return duration;
            }
        }

        public void Start()
        {
            prefab = gameObject.Load<GameObject>();
            spawned = false;
            destroyed = false;
        }

        public void Update(Transform effectHolder, float time)
        {
            if (time >= delay && !spawned)
            {
                // Position and rotation are set in local space after parenting, so they are
                // relative to the effect holder.
                instance = UnityEngine.Object.Instantiate(prefab);
                instance.transform.SetParent(effectHolder);
                instance.transform.localPosition = positionOffset;
                instance.transform.localEulerAngles = rotation;
                spawned = true;
            }
            else if (!destroyed && time >= duration && duration > 0 && instance != null)
            {
                UnityEngine.Object.Destroy(instance);
                destroyed = true;
            }
        }

        public void Dispose()
        {
            // A positive-duration spawn that was already removed needs no clearing here.
            if (duration > 0 && destroyed)
            {
                return;
            }

            // The flags are reset so a later Start and run can spawn again.
            spawned = false;
            destroyed = false;

            if(instance != null)
            {
                GameObject.Destroy(instance);
            }
        }

        public void SwitchToEndState(Transform effectHolder)
        {
            Start();
            // Only spawns with a duration of 0 or less are created in the end state; timed spawns
            // are left out.
            if (duration <= 0 && !spawned)
            {
                instance = UnityEngine.Object.Instantiate(prefab);
                instance.transform.SetParent(effectHolder);
                instance.transform.localPosition = positionOffset;
                instance.transform.localEulerAngles = rotation;
                spawned = true;
            }
        }
    }
}
