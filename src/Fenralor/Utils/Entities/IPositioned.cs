/*
 * Something with a name, a world position and its forward, right and up directions.
 */
using UnityEngine;

namespace Fenralor.Utils.Entities
{
    public interface IPositioned
    {
        string Name { get; }
        Vector3 Position { get; }
        Vector3 Forward { get; }
        Vector3 Right { get; }
        Vector3 Up { get; }
    }
}
