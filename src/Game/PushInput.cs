/*
 * Offers to push an object toward a far node by means of an arrow. When the far surface lies
 * lower, it also places a drop quad there. The push command comes only from the arrow's input. The
 * drop quad is bound to the pushed object and is disposed together with the arrow. GetCommand
 * returns null until the arrow reports input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class PushInput : IPuzzleInput, IDisposable {
        private readonly Node objectToPush;
        private readonly Player player;
        private readonly Node farNode;
        private readonly ArrowInputHelper inputHelper;
        private readonly DropQuad dropQuad;
        private readonly LevelGraph graph;

        public List<IInputComponent> InputComponents { get; private set; }

        public PushInput(Node objectToPush, Player player, Node farNode, LevelGraph graph){
            this.objectToPush = objectToPush;
            this.player = player;
            this.farNode = farNode;
            this.graph = graph;
            this.inputHelper = new ArrowInputHelper(objectToPush, farNode);
            Node sourceNode = player.CurrentNode;
            // The drop quad appears only when the far surface is more than 0.1 below the player's
            // current surface, not the object's. Going from 1.0 to 0.8 creates one, while going
            // from 1.0 to 0.95 does not.
            if (farNode.SurfacePosition.y < sourceNode.SurfacePosition.y - 0.1f){
                this.dropQuad = GenerateDropQuad(objectToPush, farNode);
            }
        }

        public void Dispose() {
            inputHelper.Dispose();
            // dropQuad stays null when the push does not lead downward.
            if (dropQuad != null){
                dropQuad.Dispose();
            }
        }

        public IPuzzleCommand GetCommand() {
            return CreateCommand();
        }
        
        private DropQuad GenerateDropQuad(Node objectToPush, Node farNode) {
            InteractionPrefabs prefabs = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<InteractionPrefabs>();
            PuzzleElement source = objectToPush.SourceElement;
            IIrregularShape irregularShape = source as IIrregularShape;
            // Objects without an irregular shape use world forward to orient the quad.
            Vector3 forward = (irregularShape == null ? Vector3.forward : irregularShape.Forward);
            IInputComponent dropQuadInteraction = prefabs.InstantiateInteractionPrefab(InteractionPrefabs.InteractionType.DropQuad, farNode.SurfacePosition, forward);
            DropQuad dropQuad = dropQuadInteraction as DropQuad;
            dropQuad.SetObject(objectToPush);
            return dropQuad;
        }

        private PushCommand CreateCommand() {
            if (inputHelper.InputReceived) {
                return new PushCommand(objectToPush, player, farNode, graph);
            }
            return null;
        }
    }
}
