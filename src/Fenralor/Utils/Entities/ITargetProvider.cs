/*
 * A disposable source of a positioned target, and HasTarget says whether one is set.
 */
using System;
namespace Fenralor.Utils.Entities
{
    public interface ITargetProvider : IDisposable
    {
        IPositioned Target { get; }
        bool HasTarget { get; }
    }
}
