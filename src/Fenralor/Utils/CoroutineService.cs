using System.Collections;
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils
{
    /// <summary>
    /// Runs coroutines for objects that are not MonoBehaviours. Each coroutine belongs to a context
    /// object, and StopContext stops every coroutine of that context.
    /// </summary>
    public interface ICoroutineService : IService
    {
        Coroutine StartCoroutine(IEnumerator routine, object context, string name = null);
        void StopContext(object context);
    }

    /// <summary>
    /// Marks a coroutine context whose coroutines go on across scene loads; the coroutines of every
    /// other context are stopped when a scene is loaded.
    /// </summary>
    public interface ICrossSceneCoroutineContext
    {
    }

    public class CoroutineService : ICoroutineService
    {
        private readonly CoroutineRunner runner;
        private readonly Dictionary<object, List<Coroutine>> contexts = new Dictionary<object, List<Coroutine>>();

        /// <summary>
        /// Creates the hidden object the coroutines run on.
        /// </summary>
        public CoroutineService()
        {
            GameObject host = new GameObject("CoroutineService");
            Object.DontDestroyOnLoad(host);
            runner = host.AddComponent<CoroutineRunner>();
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => StopSceneContexts();
        }

        public Coroutine StartCoroutine(IEnumerator routine, object context, string name = null)
        {
            List<Coroutine> coroutines;
            if (!contexts.TryGetValue(context, out coroutines))
            {
                contexts[context] = coroutines = new List<Coroutine>();
            }
            Coroutine[] started = new Coroutine[1];
            started[0] = runner.StartCoroutine(Run(routine, coroutines, started));
            if (started[0] != null)
            {
                coroutines.Add(started[0]);
            }
            return started[0];
        }

        public void StopContext(object context)
        {
            List<Coroutine> coroutines;
            if (contexts.TryGetValue(context, out coroutines))
            {
                contexts.Remove(context);
                foreach (Coroutine coroutine in coroutines)
                {
                    runner.StopCoroutine(coroutine);
                }
            }
        }

        private void StopSceneContexts()
        {
            foreach (object context in new List<object>(contexts.Keys))
            {
                if (!(context is ICrossSceneCoroutineContext))
                {
                    StopContext(context);
                }
            }
        }

        private static IEnumerator Run(IEnumerator routine, List<Coroutine> coroutines, Coroutine[] self)
        {
            while (routine.MoveNext())
            {
                yield return routine.Current;
            }
            coroutines.Remove(self[0]);
        }

        private class CoroutineRunner : MonoBehaviour
        {
        }
    }
}
