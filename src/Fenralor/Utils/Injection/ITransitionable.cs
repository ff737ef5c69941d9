/*
 * Describes intro and outro transitions. A transitionable hands out a coroutine for each
 * direction, and each coroutine is driven through a handle. The handle can end, skip or allow
 * switching, raises an event for each, and reports whether it blocks interactivity. A manager is
 * itself a transitionable and lists which managed transitionables have an intro or outro routine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// Something that plays in and out on request.
    /// </summary>
    public interface ITransitionable
    {
    }

    public interface ITransitionableBase
    {
        string Name { get; }

        IEnumerator GetIntroRoutine(ITransitionHandle handle);
        IEnumerator GetOutroRoutine(ITransitionHandle handle);
    }

    public interface ITransitionHandle
    {
        event Action OnTransitionEnded;
        event Action OnTransitionSkipped;
        event Action OnAllowedToSwitch;
        string Name { get; }
        bool IsEnded { get; }
        bool IsSkipped { get; }
        bool IsSwitchAllowed { get; }
        bool BlockInteractivity { get; }

        void End();
        void AllowSwitch();
        void Skip();
    }

    public interface ITransitionableManager : ITransitionable, ITransitionableBase
    {
        IManagedTransitionable[] GetTransitionablesWithIntroRoutine();
        IManagedTransitionable[] GetTransitionablesWithOutroRoutine();
    }
}
