using UnityEngine;

namespace Game {
    public sealed class MoveVehicleInputHelper : InteractionInputHelper {
        /// <summary>
        /// Puts a button over the far node, at the pushed object's height and facing from the
        /// object toward the far node.
        /// </summary>
        public MoveVehicleInputHelper(Node objectToPush, Node farNode, InteractionPrefabs.InteractionType? overrideButton = null){
            Vector3 workNodeInputPosition = farNode.SurfacePosition;
            Vector3 sourcePos = objectToPush.Position;
            workNodeInputPosition.y = sourcePos.y;
            PuzzleElement source = objectToPush.SourceElement;
            Bus sourceBus = source as Bus;
            if (sourceBus != null)
            {
                // For a bus the button sits at the bus surface height instead of the node height.
                workNodeInputPosition.y = (source as Bus).SurfaceHeight;
            }
            IInputComponent workNodeInteraction = GenerateInputComponent(overrideButton ?? InteractionPrefabs.InteractionType.ArrowButton, workNodeInputPosition, (farNode.SurfacePosition - objectToPush.Position).xoz());

            AddInteractor(workNodeInteraction, objectToPush);
        }
    }
}
