/*
 * Shows an arrow from the object to pull toward the far node. Once the arrow reports input, it
 * builds a PullCommand for that object, the player, the far node and the graph. GetCommand returns
 * null before then, so it can be called repeatedly until a command appears. Dispose releases the
 * arrow helper.
 */
using System;
using UnityEngine;

namespace Game {
    public class PullInput : IPuzzleInput, IDisposable {
        private readonly Node objectToPull;
        private readonly Player player;
        private readonly Node farNode;
        private readonly ArrowInputHelper inputHelper;
        private readonly LevelGraph graph;

        public PullInput(Node objectToPull, Player player, Node farNode, LevelGraph graph){
            this.objectToPull = objectToPull;
            this.player = player;
            this.farNode = farNode;
            this.graph = graph;
            this.inputHelper = new ArrowInputHelper(objectToPull, farNode);
        }

        public void Dispose() {
            inputHelper.Dispose();
        }

        public IPuzzleCommand GetCommand() {
            return CreateCommand();
        }
        
        private PullCommand CreateCommand() {
            if (inputHelper.InputReceived) {
                return new PullCommand(objectToPull, player, farNode, graph);
            }
            return null;
        }
    }
}
