/*
 * Builds a push interaction for one object: an input component, the arrow button type unless
 * another is given, set up at a point toward the far node and oriented from the object toward it.
 */
using UnityEngine;
using Fenralor.Utils;
using Swizzle;

namespace Game
{
    public sealed class ArrowInputHelper : InteractionInputHelper
    {
        /// <summary>
        /// Create a poking interaction
        /// </summary>
        public ArrowInputHelper(Node objectToPush, Node farNode, InteractionPrefabs.InteractionType? overrideButton = null)
        {
            Vector3 averageDestination = farNode.SurfacePosition;
            // Keeping the pushed object's own height sets the point level with the object rather
            // than on the far surface.
            averageDestination.y = objectToPush.Position.y;

            IInputComponent inputComponent = GenerateInputComponent(overrideButton ?? InteractionPrefabs.InteractionType.ArrowButton, averageDestination, (farNode.SurfacePosition - objectToPush.Position).xoz());

            AddInteractor(inputComponent, objectToPush);
        }
    }
}
