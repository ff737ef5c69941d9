/*
 * Gives a 2D offset and a distance for a given time.
 */
using UnityEngine;

namespace Fenralor.Utils.WorldBending
{
    public interface IWorldBendingAnimation
    {
        Vector2 GetOffset(float time);
        float GetDistance(float time);
    }
}
