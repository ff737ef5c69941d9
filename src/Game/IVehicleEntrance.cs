/*
 * Entrance with gizmo data that refers back to its vehicle, with a forward vector, a side, a
 * position and an animator.
 */
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    public interface IVehicleEntrance : IPuzzleObjectProperty, IGizmo
    {
        IVehicle Vehicle { get; }
        Vector3 Forward { get;  }
        Side Side { get; }
        Vector3 Position { get; }
        AnimatorWrapper AnimatorWrapper { get; }
    }
}
