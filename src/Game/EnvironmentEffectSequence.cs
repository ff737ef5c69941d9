/*
 * Runs a list of effect elements on one shared clock. Awake gathers every serialized effect into
 * one list and takes the longest Duration as the run length. Run starts a coroutine that waits a
 * real-time delay and calls Start on each element. It then calls Update with the elapsed time
 * every frame until the timer ends, and finally disposes each element. SwitchToEndState instead
 * moves every element straight to its final state. Each element's own delay is measured from the
 * point after the sequence delay.
 */
using Fenralor.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class EnvironmentEffectSequence : MonoBehaviour
    {
        #region SERIALIZABLE
        [SerializeField] private bool runOnStart;
        [SerializeField] private float delay;
        [SerializeField] private SpawnEnvironmentEffect[] spawnEffects;
        [SerializeField] private DestroyEnvironmentEffect[] destroyEffects;
        [SerializeField] private AnimateEnvironmentEffect[] animationEffects;
        [SerializeField] private ParticleEnvironmentEffect[] particleEffects;
        [SerializeField] private ScreenShakeEnvironmentEffect[] shakeEffects;
        [SerializeField] private AudioEnvironmentEffect[] audioEffects;
        #endregion
        private List<IEnvironmentEffectElement> environmentEffects;
        private float duration;

        /// <summary>
        /// List order sets the per-frame update order: spawn, animate, particle, destroy, shake,
        /// then audio, which differs from the field order.
        /// </summary>
        protected void Awake()
        {
            environmentEffects = new List<IEnvironmentEffectElement>();
            duration = 0.0f;

            for (int i = 0; i < spawnEffects.Length; i++)
            {
                environmentEffects.Add(spawnEffects[i]);
                CheckDuration(spawnEffects[i]);
            }

            for (int i = 0; i < animationEffects.Length; i++)
            {
                environmentEffects.Add(animationEffects[i]);
                CheckDuration(animationEffects[i]);
            }

            for (int i = 0; i < particleEffects.Length; i++)
            {
                environmentEffects.Add(particleEffects[i]);
                CheckDuration(particleEffects[i]);
            }

            for (int i = 0; i < destroyEffects.Length; i++)
            {
                environmentEffects.Add(destroyEffects[i]);
                CheckDuration(destroyEffects[i]);
            }

            for (int i = 0; i < shakeEffects.Length; i++)
            {
                environmentEffects.Add(shakeEffects[i]);
                CheckDuration(shakeEffects[i]);
            }

            for (int i = 0; i < audioEffects.Length; i++)
            {
                environmentEffects.Add(audioEffects[i]);
                CheckDuration(audioEffects[i]);
            }
        }

        protected void Start()
        {
            if (runOnStart)
            {
                Run();
            }
        }

        protected void OnDestroy()
        {
            // Only shake effects are disposed here, which stops any shake this sequence added.
            foreach (var shakeEffect in shakeEffects)
            {
                shakeEffect.Dispose();
            }

            StopCoroutine(RunRoutine());
        }

        public YieldInstruction Run()
        {
            return StartCoroutine(RunRoutine());
        }

        public void SwitchToEndState()
        {
            for (int i = 0; i < environmentEffects.Count; i++)
            {
                environmentEffects[i].SwitchToEndState(this.transform);
            }
        }

        private IEnumerator RunRoutine()
        {
            // WaitForSecondsRealtime ignores the time scale, so the start delay still elapses when
            // time is scaled.
            yield return new WaitForSecondsRealtime(delay);

            for (int i = 0; i < environmentEffects.Count; i++)
            {
                environmentEffects[i].Start();
            }

            var t = new Timer(duration, true);

            while (t)
            {
                for (int i = 0; i < environmentEffects.Count; i++)
                {
                    environmentEffects[i].Update(this.transform, t.time);
                }

                // Yielding null advances one frame, so each element receives the time once per
                // frame.
                yield return null;
            }

            // Dispose runs only after the loop ends, so an element that stops its work in Dispose
            // keeps going until then.
            for (int i = 0; i < environmentEffects.Count; i++)
            {
                environmentEffects[i].Dispose();
            }
        }

        private void CheckDuration(IEnvironmentEffectElement effect)
        {
            // Keeps the running maximum, e.g. durations 2, 0 and 3.5 leave 3.5; with no elements,
            // or all at zero, the run length stays 0.
            duration = effect.Duration > duration ? effect.Duration : duration;
        }
    }
}
