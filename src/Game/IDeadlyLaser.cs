/*
 * Laser with a source, a direction and an on state; GetCurrentBox gives its bounds for a blocking
 * node.
 */
using UnityEngine;

namespace Game
{
    public interface IDeadlyLaser : IPuzzleObjectProperty
    {
        Bounds GetCurrentBox(Node blocker);
        Vector3 SourcePoint { get; }
        Vector3 Direction { get; }
        bool IsOn { get; }
      
    }
}
