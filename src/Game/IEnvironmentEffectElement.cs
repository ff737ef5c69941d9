/*
 * A disposable effect step with a delay and duration. It has calls to start it, update it with a
 * holder transform and a time, or switch it to its end state.
 */
using System;
using UnityEngine;

namespace Game
{
    public interface IEnvironmentEffectElement : IDisposable
    {
        float Delay { get; }
        float Duration { get;  }
        void Start();
        void Update(Transform effectHolder, float time);
        void SwitchToEndState(Transform effectHolder);
    }
}
