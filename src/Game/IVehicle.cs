/*
 * Vehicle with a forward vector, a position and an animator. It holds lists of its entrances and
 * child puzzle elements, and has an UpdateBounds call.
 */
using System.Collections.Generic;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    public interface IVehicle : IPuzzleObjectProperty
    {
        Vector3 Forward { get; }
        Vector3 Position { get; }
        AnimatorWrapper AnimatorWrapper { get; }
        List<IVehicleEntrance> Entrances { get; }
        List<PuzzleElement> ChildElements { get; }
        void UpdateBounds ();
    }
}
