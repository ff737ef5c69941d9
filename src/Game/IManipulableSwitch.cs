/*
 * Switch with gizmo data, a start-on state, a settable first-time-use flag, a forward vector and
 * an animator.
 */
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    public interface IManipulableSwitch : ISwitch,IGizmo
    {
        bool StartOn { get; }
        bool FirstTimeUse { get; set; }
        Vector3 Forward { get; }

        AnimatorWrapper AnimatorWrapper { get; }

    }
}
