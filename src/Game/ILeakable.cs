/*
 * Leakable volume with bounding and current boxes, a current level and a surface height. It has
 * calls to change, set or round the level.
 */
using UnityEngine;
namespace Game
{
    public interface ILeakable : IPuzzleObjectProperty
    {
        Bounds CurrentBox { get; }
        Bounds BoundingBox { get; }
        float CurrentLevel { get; }
        float SurfaceHeight { get; }
        void ChangeLevel(float amount);
        void SetLevel(float level);

        void Round();
    }
}
