/*
 * Element that supplies a gizmo position and forward vector.
 */
using UnityEngine;

namespace Game
{
    public interface IGizmo : IPuzzleObjectProperty
    {
        Vector3 GizmoPosition();
        Vector3 GizmoForward();
    }
}
