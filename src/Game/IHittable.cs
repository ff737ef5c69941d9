/*
 * Hittable element with gizmo data. It reports whether it can be hit and takes Hit with the
 * hitting node; it also exposes its animator, surface type and forward vector.
 */
using Fenralor.Utils.Animations;
using UnityEngine;


namespace Game
{
    public interface IHittable : IPuzzleObjectProperty,IGizmo
    {
        bool CanBeHit { get; }
        void Hit(Node hitter);

        AnimatorWrapper AnimatorWrapper { get; }
        SurfaceIdentifiers SurfaceIdentifier { get; }
        Vector3 Forward { get; }
    }
}
