/*
 * Element with settable momentum, its direction and a has-momentum flag.
 */
using UnityEngine;

namespace Game
{
    public interface IMovable: IPuzzleObjectProperty
    {
        Vector3 Momentum { get; set; }
        Vector3 MomentumDirection { get; }
        bool HasMomentum { get; }
    }
}
