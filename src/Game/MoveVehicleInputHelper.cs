using UnityEngine;

namespace Game {
    public sealed class MoveVehicleInputHelper : InteractionInputHelper {
        /// <summary>
        /// Puts a button over the far node, at the vehicle's height and facing from the
        /// vehicle toward the far node.
        /// </summary>
        public MoveVehicleInputHelper(Node vehicleNode, Node farNode, InteractionPrefabs.InteractionType? overrideButton = null){
            Vector3 buttonPosition = farNode.SurfacePosition;
            Vector3 sourcePos = vehicleNode.Position;
            buttonPosition.y = sourcePos.y;
            PuzzleElement source = vehicleNode.SourceElement;
            Bus sourceBus = source as Bus;
            if (sourceBus != null)
            {
                // For a bus the button sits at the bus surface height instead of the node height.
                buttonPosition.y = sourceBus.SurfaceHeight;
            }
            IInputComponent button = GenerateInputComponent(overrideButton ?? InteractionPrefabs.InteractionType.ArrowButton, buttonPosition, (farNode.SurfacePosition - vehicleNode.Position).xoz());

            AddInteractor(button, vehicleNode);
        }
    }
}
