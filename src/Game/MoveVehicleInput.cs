/*
 * Shows a button for moving the player's current vehicle toward a target node, and turns a press
 * into a MoveVehicleCommand with that target and the forward flag. The helper is built on the
 * vehicle's own graph node. A bus gets the bus button and any other vehicle gets an arrow.
 * GetCommand returns null until the button reports input, and Dispose releases the helper.
 */
using System;
using UnityEngine;

namespace Game {
    public class MoveVehicleInput : IPuzzleInput, IDisposable {
        private readonly InteractionInputHelper inputHelper;
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly Node targetNode;

        private readonly bool forward;

        public MoveVehicleInput(Player player, LevelGraph graph, Node targetNode, bool forward){
            this.player = player;
            this.graph = graph;
            this.forward = forward;
            this.targetNode = targetNode;
            inputHelper = new MoveVehicleInputHelper(graph.GetNode(player.CurrentVehicle as PuzzleElement), targetNode, player.CurrentVehicle is Bus? InteractionPrefabs.InteractionType.MoveBusButton : InteractionPrefabs.InteractionType.ArrowButton);        
        }

        public void Dispose() {
            inputHelper.Dispose();
        }

        public IPuzzleCommand GetCommand() {
            if (inputHelper.InputReceived) {
                return new MoveVehicleCommand(player, graph, this.targetNode, this.forward);
            }
            return null;
        }
    }
}
