/*
 * Swimmable volume with bounding and current boxes, a surface height, a current level and a
 * swimmable flag.
 */
using UnityEngine;
namespace Game
{
    public interface ISwimmable : IPuzzleObjectProperty
    {
        Bounds BoundingBox { get; }
        Bounds CurrentBox { get; }
        float SurfaceHeight { get; }
        float CurrentLevel { get; }
        bool IsSwimmable { get; }
    }
}
