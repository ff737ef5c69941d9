/*
 * Shows a list of text entries one after another on a UI Text. After an unscaled initial delay,
 * each entry fades in, stays for its Time in real seconds, then fades out before the next entry
 * begins. TextSequence holds one entry's text and its hold time.
 */
using System;
using System.Collections;
using Fenralor.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    [Serializable]
    public class TextSequence
    {
        public string Text;
        public float Time;
    }

    public class TextSequencer : MonoBehaviour
    {
        [SerializeField] private float initialDelay = 0;
        [SerializeField] private TextSequence[] textSequences;
        [SerializeField] private Text targetText;

        private int currentIndex = 0;

        protected IEnumerator Start()
        {
            yield return new WaitForSecondsRealtime(initialDelay);

            currentIndex = 0;
            StartCoroutine(RunSequence());
        }

        private IEnumerator RunSequence()
        {
            // textSequences needs at least one entry, because index 0 is read before any length
            // check.
            targetText.text = textSequences[currentIndex].Text;

            yield return StartCoroutine(Fade(0, 1));

            yield return new WaitForSecondsRealtime(textSequences[currentIndex].Time);

            yield return StartCoroutine(Fade(1, 0));

            currentIndex++;

            // With three entries, the index reaches 3 after the last fade-out and the chain stops.
            if (currentIndex >= textSequences.Length)
            {
                yield break;
            }


            StartCoroutine(RunSequence());
        }

        private IEnumerator Fade(float fromAlpha, float toAlpha)
        {
            var t = new Timer(0.5f, true);

            while (t)
            {
                var col = targetText.color;
                col.a = Mathf.Lerp(fromAlpha, toAlpha, t.progress);

                targetText.color = col;

                yield return null;
            }
        }
    }
}
