/*
 * Lets the player take the stairs along one of the given links. A MoveInputHelper waits for mouse,
 * controller or swipe input in a direction matching a link. GetCommand then returns a
 * TraverseStairsCommand for that link, or null before any link is detected. Dispose stops the
 * helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class TraverseStairsInput : IPuzzleInput, IDisposable {
        private readonly MoveInputHelper    inputHelper;
        private readonly Player             player;

        public TraverseStairsInput(Player player, List<Link> links) {
            this.player         = player;
            this.inputHelper    = new MoveInputHelper(player, links);
        }

        public void Dispose() {
            inputHelper.Dispose();
        }

        public IPuzzleCommand GetCommand() {
            return CreateCommand();
        }
        
        private TraverseStairsCommand CreateCommand() {
            if (inputHelper.DetectedLink != null) {
                return new TraverseStairsCommand(player, inputHelper.DetectedLink);
            }
            return null;
        }
    }
}
