/*
 * Places one switch button at the position and facing given by the node's IGizmo, and registers it
 * as that node's interactor. The node's source element must implement IGizmo, because the result
 * of the as-cast is used directly.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game{
    public sealed class SwitchInputHelper : InteractionInputHelper {
        public SwitchInputHelper(Player player, Node node){
            InteractionPrefabs prefabs = GlobalServiceLocator.Instance.Get<InteractionPrefabs>();
            IGizmo gizmoSource = node.SourceElement as IGizmo;
            Vector3 forward = gizmoSource.GizmoForward();
            Vector3 pos = gizmoSource.GizmoPosition();

            IInputComponent interaction = prefabs.InstantiateInteractionPrefab(InteractionPrefabs.InteractionType.SwitchButton, pos, forward);
            AddInteractor(interaction, node);
        }
    }
}
