/*
 * Spill at a position that can be grown.
 */
using UnityEngine;
namespace Game
{
    public interface ISpill : IPuzzleObjectProperty
    {
        Vector3 Position { get; }
        void Grow();
    }
}
