/*
 * Creates one hit button per hittable node, each placed and turned by that node's IGizmo position
 * and forward. Each button is registered with its own node, which lets the pressed button be
 * traced back to its hittable. An empty sequence creates no buttons, and every source element must
 * implement IGizmo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public sealed class ToolHitInputHelper : InteractionInputHelper {
        public ToolHitInputHelper(Player player, IEnumerable<Node> hittables){
            foreach (Node hittable in hittables){
                IGizmo gizmoSource = hittable.SourceElement as IGizmo;
                Vector3 forward = gizmoSource.GizmoForward();
                Vector3 pos = gizmoSource.GizmoPosition();

                IInputComponent interaction = GenerateInputComponent(InteractionPrefabs.InteractionType.HitButton, pos, forward);
                AddInteractor(interaction, hittable);
            }
        }
    }
}
