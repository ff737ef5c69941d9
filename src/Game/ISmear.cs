/*
 * Smear with settable start and end positions and its Transform.
 */
using UnityEngine;

namespace Game
{
    public interface ISmear
    {
        Vector3 StartPosition { get; set; }
        Vector3 EndPosition { get; set; }
        Transform Transform { get; }
    }
}
