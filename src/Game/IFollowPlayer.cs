/*
 * Movable, animated follower with forward and right vectors, step-immediately and can-operate
 * flags, and wake and sleep calls.
 */
using UnityEngine;

namespace Game
{
    public interface IFollowPlayer : IMovable, IAnimated
    {
        Vector3 Forward { get; }
        Vector3 Right { get; }
        bool StepImmediately { get; }
        bool CanOperate { get; }
        void WakeUp();
        void Sleep();
    }
}
