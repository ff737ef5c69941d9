/*
 * Movable element that keeps a trail of nodes and a list of smears. A smear is added with its
 * source node and neighbours; trail positions can be changed at either end or both, and the whole
 * trail can be cleared.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public interface ILeaveTrailable : IPuzzleObjectProperty, IMovable
    {
        List<Node> Trail { get; }
        List<ISmear> Smears { get; }
        void AddToTrail(Node element);
        void AddToTrail(ISmear smear, Node source, List<Node> neighbours);
        void ChangeTrailPositions(Vector3 startPos, Vector3 endPos);
        void ChangeTrailStartPosition(Vector3 startPos);
        void ChangeTrailEndPosition(Vector3 endPos);
        void ClearTrail();
    }
}
