/*
 * Leak with a point and a normal, a leaking state and a settable potential-leak flag.
 */
using UnityEngine;

namespace Game
{
    public interface ILeak : IPuzzleObjectProperty
    {
        bool IsLeaking { get; }
        Vector3 Normal { get; }
        Vector3 LeakPoint { get; }
        bool IsPotentialLeak { get; set; }
       
    }
}
