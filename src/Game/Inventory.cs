/*
 * Holds the set of graph nodes the player has collected and keeps each node's collectible flag in
 * step with membership. Gain and Lose change the set and set IsCollected on the node's source
 * element, cast to ICollectible. They raise the gained or lost event only when the set actually
 * changed. The generic lookups scan the set for the first node whose source element is of the
 * requested type. With several matches, which one is found first follows HashSet enumeration
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class Inventory
    {
        public delegate void InventoryChangedHandler(Node item);
        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check.
        /// </summary>
        public event InventoryChangedHandler ItemGainedEvent = delegate { };
        public event InventoryChangedHandler ItemLostEvent = delegate { };

        private readonly HashSet<Node> items = new HashSet<Node>();

        public bool Gain(Node item)
        {
            // Add returns false for a node already held, so a second Gain of the same node changes
            // no flag and raises no event.
            var wasAddedSuccessful = items.Add(item);
            if (wasAddedSuccessful)
            {
                // Every gained node's source element must implement ICollectible. Otherwise the
                // cast throws after the node is already in the set.
                var collectible = ((ICollectible)item.SourceElement);
                collectible.IsCollected = true;
                ItemGainedEvent(item);
                return true;
            }
            return false;
        }

        public bool Lose(Node item)
        {
            var wasRemovalSuccessful = items.Remove(item);
            if (wasRemovalSuccessful)
            {
                var collectible = ((ICollectible)item.SourceElement);
                collectible.IsCollected = false;
                ItemLostEvent(item);
                return true;
            }
            return false;
        }

        public bool Lose<T>() where T : ICollectible
        {
            foreach (var item in items)
	        {
                if (item.SourceElement is T)
                {
                    // Removes only the first matching node found; other nodes of the same type
                    // stay in the inventory.
                    return Lose(item);
                }
	        }
            return false;
        }

        public bool Has(Node item)
        {
            return items.Contains(item);
        }

        public bool Has<T>() where T : ICollectible
        {
            foreach (var item in items)
            {
                if (item.SourceElement is T)
                {
                    return Has(item);
                }
            }
            return false;
        }

        public Node Get<T>() where T : ICollectible
        {
            foreach (var item in items)
            {
                if (item.SourceElement is T)
                {
                    return item;
                }
            }
            return null;
        }

        public void Clear()
        {
            foreach (var item in items)
            {
                var collectible = ((ICollectible)item.SourceElement);
                collectible.IsCollected = false;
            }

            // Flags are cleared before the set is emptied, and no ItemLostEvent is raised for the
            // removed nodes.
            items.Clear();
        }
    }
}
