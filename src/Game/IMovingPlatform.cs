/*
 * Moving platform that exposes an override parent Transform.
 */
using UnityEngine;
namespace Game
{
    public interface IMovingPlatform : IPuzzleObjectProperty
    {
        Transform OverrideParent { get; }
    }
}
