/*
 * Laser blocker with a normal and a flag for whether that normal is used.
 */
using UnityEngine;

namespace Game
{
    public interface ILaserBlocker : IPuzzleObjectProperty
    {
        bool UseNormal { get; }
        Vector3 Normal { get; }

    }
}
