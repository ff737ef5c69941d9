/*
 * Plays particle systems on a referenced object as a step of an effect sequence. Start collects
 * the object's own ParticleSystem and, optionally, its children's into a list without duplicates.
 * Update plays those not already playing once the time reaches the delay. Dispose and
 * SwitchToEndState stop them. The Duration is zero, so this effect does not lengthen the sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class ParticleEnvironmentEffect : IEnvironmentEffectElement, IDisposable
    {
        [SerializeField] private float delay;
        [SerializeField] private GameObject particleSystem;
        [SerializeField] private bool includeChildren;
        private List<ParticleSystem> particleSystems;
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
                return 0;
            }
        }

        public void Start()
        {
            particleSystems = new List<ParticleSystem>();
            var system = particleSystem.GetComponent<ParticleSystem>();
            if (system != null)
            {
                particleSystems.Add(system);
            }

            if (includeChildren)
            {
                // GetComponentsInChildren also returns the root's own component, so the Contains
                // check keeps it from being added twice.
                var systems = particleSystem.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < systems.Length; i++)
                {
                    if (!particleSystems.Contains(systems[i]))
                    {
                        particleSystems.Add(systems[i]);
                    }
                }
            }

            triggered = false;
        }

        public void Update(Transform effectHolder, float time)
        {
            if (time < delay)
            {
                return;
            }

            for (int i = 0; i < particleSystems.Count; i++)
            {
                // triggered is set after the first pass, so systems are started only on the first
                // frame past the delay; a system that finishes later is not restarted.
                if (!particleSystems[i].isPlaying && !triggered)
                {
                    particleSystems[i].Play();
                }
            }
            triggered = true;
        }

        public void Dispose()
        {
            for (int i = 0; i < particleSystems.Count; i++)
            {
                particleSystems[i].Stop();
            }
        }

        public void SwitchToEndState(Transform effectHolder)
        {
            // Start is rerun so the list exists even if the sequence never started.
            Start();
            for (int i = 0; i < particleSystems.Count; i++)
            {
                particleSystems[i].Stop();
            }
        }
    }
}
