/*
 * Offers an ignite button on each flammable node and, once one is pressed, yields an IgniteCommand
 * for the node behind that button. IgniteInputHelper creates one IgniteButton per node through
 * InteractionInputHelper, which maps each button back to its node and records the node that was
 * pressed last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fenralor.Utils.Services;
using Fenralor.Utils;
using UnityEngine;

namespace Game
{
    public class IgniteInput : IPuzzleInput
    {
        readonly Player player;
        readonly IgniteInputHelper inputHelper;

        public IgniteInput(Player player, ICollectible tool, IEnumerable<Node> flammables , LevelGraph graph)
        {
            this.player = player;
            inputHelper = new IgniteInputHelper(player, flammables);
        }
        
        #region IDisposable implementation
        public void Dispose()
        {
            inputHelper.Dispose();
        }
        #endregion

        public IPuzzleCommand GetCommand()
        {
            if (inputHelper.InputReceived) {
                // InteractedObject is the node mapped to the pressed button, so with several
                // flammables the command targets the one actually chosen.
                return new IgniteCommand(player, inputHelper.InteractedObject);
            }
            return null;
        }
    }
    
    public class IgniteInputHelper : InteractionInputHelper
    {
        public IgniteInputHelper(Player player, IEnumerable<Node> flammableNodes)
        {

            // An empty sequence creates no buttons, and GetCommand then keeps returning null. Each
            // node's element must implement IGizmo.
            foreach (var node in flammableNodes) {
                var gizmo = node.SourceElement as IGizmo;
                var gizmoPos = gizmo.GizmoPosition();
                var gizmoForw = gizmo.GizmoForward();
                var icomp = GenerateInputComponent(InteractionPrefabs.InteractionType.IgniteButton, gizmoPos, gizmoForw);
                
                AddInteractor(icomp, node);
            }
        }
    }
}
