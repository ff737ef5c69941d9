/*
 * Remembers which way the player model faced when each item was dropped. GetDirection returns that
 * saved facing for the item if there is one, and otherwise the normalized direction from the
 * player to the node through xoz. Picking the item up again forgets the saved value, and Start and
 * Stop clear all saved values.
 */
using System.Collections.Generic;
using Fenralor.Utils.Flow;
using Swizzle;
using UnityEngine;

namespace Game {
    public class PlayerRotationHelperService : IScopedService {
        private readonly Player player;
        private readonly Dictionary<Node, Vector3> savedDirections;

        public PlayerRotationHelperService(Player player) {
            this.player = player;
            savedDirections = new Dictionary<Node, Vector3>();
        }

        public void Start() {
            savedDirections.Clear();
            player.Inventory.ItemGainedEvent += OnItemGained;
            player.Inventory.ItemLostEvent += OnItemLost;
        }

        public void Stop() {
            savedDirections.Clear();
            player.Inventory.ItemGainedEvent -= OnItemGained;
            player.Inventory.ItemLostEvent -= OnItemLost;
        }

        public Vector3 GetDirection(Node node) {
            if (savedDirections.ContainsKey(node)) {
                return savedDirections[node];
            }

            return (node.Position - player.GraphicPosition).xoz().normalized;
        }

        private void OnItemGained(Node item) {
            if (savedDirections.ContainsKey(item)) {
                savedDirections.Remove(item);
            }
        }

        private void OnItemLost(Node item) {
            // update in case player's direction changed before grabbing the tool
            if (!savedDirections.ContainsKey(item)) {
                // A later drop of the same item overwrites the facing saved earlier.
                savedDirections.Add(item, player.Model.transform.forward);
            }
            else {
                savedDirections[item] = player.Model.transform.forward;
            }
        }
    }
}
