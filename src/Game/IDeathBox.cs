/*
 * A deadly element whose bounding box is exposed as Unity Bounds.
 */
using UnityEngine;
namespace Game
{
    public interface IDeathBox : IPuzzleObjectProperty
    {
        Bounds BoundingBox { get; }
    }
}
