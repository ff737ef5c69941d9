/*
 * Keeps the injected objects of type T, without duplicates, and plays their intros or outros
 * through the coroutine service, with this module as context. Each run starts one coroutine per
 * object, then a supervising coroutine waits on each in turn and ends the shared handle. Callers
 * get the handle at once and follow its events. Ending first allows switching, then marks the
 * transition ended. Dispose stops the coroutines started under this module's context and forgets
 * the objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// Collects the injected objects of type T and plays their intros or outros together; the returned
    /// handle allows switching once every one of them has finished.
    /// </summary>
    public class TransitionableModule<T> : IInjectorModule where T : class, ITransitionableBase
    {
        private readonly ICoroutineService coroutineService;
        private readonly List<T> transitionables = new List<T>();

        public TransitionableModule(ICoroutineService coroutineService)
        {
            this.coroutineService = coroutineService;
        }

        public int TransitionsCount { get { return transitionables.Count; } }

        public void Inject(object o)
        {
            T transitionable = o as T;
            // Objects of other types and repeats are ignored, so each transitionable runs once per
            // intro or outro.
            if (transitionable != null && !transitionables.Contains(transitionable))
            {
                transitionables.Add(transitionable);
            }
        }

        public void Remove(object o)
        {
            // An object that is not a T, or is not held, leaves the list unchanged.
            transitionables.Remove(o as T);
        }

        public ITransitionHandle GetIntroRoutine()
        {
            return Run("Intro", (transitionable, handle) => transitionable.GetIntroRoutine(handle));
        }

        public ITransitionHandle GetOutroRoutine()
        {
            return Run("Outro", (transitionable, handle) => transitionable.GetOutroRoutine(handle));
        }

        public string Log()
        {
            return "TransitionableModule: " + string.Join(", ", transitionables.Select(t => t.Name));
        }

        public IInjectorModule Clone()
        {
            // The clone shares the coroutine service and starts with a new list of the same
            // objects, so later injections into one do not reach the other.
            TransitionableModule<T> clone = new TransitionableModule<T>(coroutineService);
            clone.transitionables.AddRange(transitionables);
            return clone;
        }

        public void Dispose()
        {
            coroutineService.StopContext(this);
            transitionables.Clear();
        }

        private ITransitionHandle Run(string name, Func<T, ITransitionHandle, IEnumerator> routine)
        {
            TransitionHandle handle = new TransitionHandle(name);
            // The handle is returned to the caller, who waits on its events rather than on this
            // coroutine.
            coroutineService.StartCoroutine(RunAll(handle, routine), this, name);
            return handle;
        }

        private IEnumerator RunAll(TransitionHandle handle, Func<T, ITransitionHandle, IEnumerator> routine)
        {
            // The list is copied first, and every coroutine is started before any is waited on, so
            // all run together. With runs of 0.5, 1 and 2 seconds, the handle ends after about 2
            // seconds. With no transitionables, it ends at once.
            List<Coroutine> running = transitionables.ToList()
                .Select(transitionable => coroutineService.StartCoroutine(routine(transitionable, handle), this, handle.Name)).ToList();
            foreach (Coroutine coroutine in running)
            {
                yield return coroutine;
            }
            handle.End();
        }

        private class TransitionHandle : ITransitionHandle
        {
            private Action allowedToSwitch;

            public TransitionHandle(string name)
            {
                Name = name;
            }

            public event Action OnTransitionEnded;
            public event Action OnTransitionSkipped;

            /// <summary>
            /// A handler added once switching is already allowed is called at once.
            /// </summary>
            public event Action OnAllowedToSwitch
            {
                add
                {
                    if (IsSwitchAllowed) value();
                    else allowedToSwitch += value;
                }
                remove { allowedToSwitch -= value; }
            }

            public string Name { get; private set; }
            public bool IsEnded { get; private set; }
            public bool IsSkipped { get; private set; }
            public bool IsSwitchAllowed { get; private set; }
            /// <summary>
            /// True from creation until End, whatever Skip has done.
            /// </summary>
            public bool BlockInteractivity { get { return !IsEnded; } }

            /// <summary>
            /// A second End does nothing; AllowSwitch runs first, so switch listeners are called
            /// before ended listeners.
            /// </summary>
            public void End()
            {
                if (IsEnded) return;
                AllowSwitch();
                IsEnded = true;
                if (OnTransitionEnded != null) OnTransitionEnded();
            }

            public void AllowSwitch()
            {
                if (IsSwitchAllowed) return;
                IsSwitchAllowed = true;
                if (allowedToSwitch != null) allowedToSwitch();
            }

            /// <summary>
            /// Skip only flags and raises its event, and may do so more than once; ending the
            /// handle is left to the running coroutines.
            /// </summary>
            public void Skip()
            {
                IsSkipped = true;
                if (OnTransitionSkipped != null) OnTransitionSkipped();
            }
        }
    }
}
