/*
 * Offers hit buttons for every hittable node. Once one is pressed, it builds a ToolHitCommand from
 * the tool and the node that the helper reports as interacted. GetCommand returns null before
 * that, and Dispose releases the helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class ToolHitInput : IPuzzleInput, IDisposable {
        private readonly Player player;
        private readonly ToolHitInputHelper inputHelper;
        private readonly LevelGraph graph;
        private readonly ICollectible tool;

        public ToolHitInput(Player player, ICollectible tool, IEnumerable<Node> hittables, LevelGraph graph) {
            this.player = player;
            this.graph = graph;
            this.tool = tool;
            this.inputHelper = new ToolHitInputHelper(player, hittables);
        }

        public void Dispose() {
            inputHelper.Dispose();
        }

        public IPuzzleCommand GetCommand() {
            if (inputHelper.InputReceived) {
                return new ToolHitCommand(player, tool, inputHelper.InteractedObject, graph);
            }
            return null;
        }
    }
}
