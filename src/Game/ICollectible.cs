/*
 * Collectible element with gizmo data, a collected flag, a graphic transform, an approach vector
 * and an effects call.
 */
using UnityEngine;

namespace Game
{
    public interface ICollectible : IPuzzleObjectProperty, IGizmo
    {
        bool IsCollected { get;set; }

        Transform CollectibleGraphic { get; }

        Vector3 ApproachVector { get; }

        void CollectEffects();
    }
}
