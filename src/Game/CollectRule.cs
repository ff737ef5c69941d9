/*
 * Finds the collectibles beside the player that can be picked up and offers one collect input per
 * item. Evaluate fetches the nearby collectible nodes, filters them through CanBeCollected and
 * caches the result. GetInput turns the cache into inputs. During hint playback it keeps only the
 * item at the hinted position. Evaluate must run before GetInput, since GetInput reads the cached
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class CollectRule : IPuzzleRule {
        private readonly Player player;
        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;
        private List<Node> nearbyCollectibleNodes;

        public CollectRule(Player player, LevelGraph graph) {
            this.player = player;
            this.graph = graph;
            this.hintPlaybackService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate() {
            nearbyCollectibleNodes = GetCollectibleNodes(player);
        }

        private List<Node> GetCollectibleNodes(Player player) {
            List<Node> results = new List<Node>();
            bool sourceIsWater = player.CurrentNode.SourceElement is ISwimmable;
            bool carryPlank = player.Inventory.Has<Plank>();
            bool usingVehicle = player.CurrentVehicle != null;
            // Nothing can be picked up while swimming, while already carrying a plank, or while
            // riding a vehicle, so these states return an empty list.
            if (sourceIsWater || carryPlank || usingVehicle) {
                return results;
            }

            results = graph.GetNearby<ICollectible>(player.CurrentNode.SurfacePosition);

            // The loop runs backwards so that RemoveAt never shifts an entry that has not been
            // checked yet.
            for (int i = results.Count - 1; i >= 0; i--) {
                if (!CanBeCollected(results[i], player)) {
                    results.RemoveAt(i);
                }
            }
            return results;
        }

        /// <summary>
        /// The checks run in this order. First, items already collected are rejected. Next come the
        /// plank rules or, for other items, a per-axis limit on the base positions. Last, the
        /// player must stand on the side given by the item's ApproachVector.
        /// </summary>
        private bool CanBeCollected(Node node, Player player) {
            ICollectible collectible = node.SourceElement as ICollectible;
            if (collectible.IsCollected)
                return false;

            // planks have their own height measurements
            if (collectible is Plank) { // special cases for planks
                // A plank cannot be taken while the player stands on a plank or holds a hammer.
                if (player.CurrentNode.SourceElement is Plank || player.Inventory.Has<Hammer>()) {
                    return false;
                }

                ISurface plank = collectible as ISurface;

                if (plank.IsWalkable) { // is a walkable plank - only collectible from the adjacent surfaces
                    // A walkable plank must lie within 0.4 of the player's surface height. For
                    // example, 1.0 against 1.3 passes and 1.0 against 1.5 fails.
                    if (Mathf.Abs(node.SurfacePosition.y - player.CurrentNode.SurfacePosition.y) >= 0.4f) {
                        return false;
                    }
                }

                // A non-walkable plank beyond SQR_HALF_DISTANCE is rejected only when it lies
                // below the player's surface. A farther plank at or above that height still
                // passes.
                if (!plank.IsWalkable && Vector3.SqrMagnitude(node.Position - player.CurrentNode.SurfacePosition) > DistanceConstants.SQR_HALF_DISTANCE)
                    if (node.Position.y < player.CurrentNode.SurfacePosition.y) { // a little bit outside the regular distance, to prevent double checkmarks
                        return false;
                    }
            } else {
                // Each axis gap between the base positions must stay under 0.6. An x gap of 0.5
                // passes, while a gap of 1.0 rejects the item.
                if (Mathf.Abs(node.SourceElement.BasePosition.x - player.CurrentNode.SourceElement.BasePosition.x) >= 0.6f) {
                    return false;
                }
                if (Mathf.Abs(node.SourceElement.BasePosition.y - player.CurrentNode.SourceElement.BasePosition.y) >= 0.6f) {
                    return false;
                }
                if (Mathf.Abs(node.SourceElement.BasePosition.z - player.CurrentNode.SourceElement.BasePosition.z) >= 0.6f) {
                    return false;
                }
            }

            // This is the horizontal direction from the player's surface to the item. When both
            // share x and z the result is the zero vector, which the next check catches.
            Vector3 dir = (node.Position - player.CurrentNode.SurfacePosition).xoz().normalized;

            if (dir.magnitude < 0.1f) {
                /* edge case: if the collectible and the player are standing on the same spot, there isn't something valid
                 * to collect around. Otherwise Vector3.Dot will come up comparing to zero vectors */
                return true;
            }

            // For unit vectors the dot product is 1 when the player approaches exactly along
            // ApproachVector, 0 from the side and -1 from behind.
            float dot = Vector3.Dot(dir, collectible.ApproachVector);

            if (collectible is Plank && ((Plank)collectible).IsWalkable) { // allow for both sides of the plank to be valid to collect from, since it is still the same plank. abs makes sure this also works for -0
                dot = Mathf.Abs(dot);
            }

            // If ApproachVector has unit length, a dot of at least 0.5 means the direction is
            // within 60 degrees of it.
            if (dot < 0.5f) {
                return false;
            }

            return true;
        }

        public List<IPuzzleInput> GetInput() {
            List<IPuzzleInput> inputs = new List<IPuzzleInput>();

            // Because && binds tighter than ||, this returns early when the cache is empty, or
            // when a hint for a command other than pick up is playing.
            if (nearbyCollectibleNodes.Count == 0 || hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.PICK_UP_COMMAND){
                return inputs;
            }
            
            for (int i = 0; i < nearbyCollectibleNodes.Count; i++) {
                Node loot = nearbyCollectibleNodes[i];
                // With a hint showing, only items whose surface matches the hint's interactable
                // position produce an input. Several such items can each produce one.
                if (hintPlaybackService.CanShowCurrentHint) {
                    HintEntry hint = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.HintTargetPositionValid(loot.SurfacePosition, hint.positionOfInteractable)) {
                        inputs.Add(new CollectInput(player, loot));
                    }
                }else{
                    inputs.Add(new CollectInput(player, loot));
                }
            }
            return inputs;
        }
    }
}
