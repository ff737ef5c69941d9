/*
 * Exposes a bounding box, and HasBoundingBox tells whether one is available.
 */
using UnityEngine;

namespace Fenralor.Utils.Entities
{
    public interface ISized
    {
        bool HasBoundingBox { get; }
        Bounds BoundingBox { get; }
    }
}
