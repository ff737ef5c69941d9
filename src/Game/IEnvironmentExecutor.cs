/*
 * Disposable executor run by Execute, with a priority and flags for completed, continuous, first
 * and final.
 */
using System;

namespace Game
{
    public interface IEnvironmentExecutor:IDisposable
    {
        bool Completed { get; }
        bool Continuous { get; }
        bool Final { get; }
        bool First { get; }
        int Priority { get; }
        void Execute();
    }
}
