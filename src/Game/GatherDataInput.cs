/*
 * Waits for a press on the control that SwitchInputHelper builds for the data node, then yields a
 * GatherDataCommand for the player, graph and that node.
 */
using System;
using Fenralor.Utils.Services;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using UnityEngine;

namespace Game
{
    public class GatherDataInput : IPuzzleInput
    {
        readonly SwitchInputHelper inputHelper;
        readonly Player player;
        readonly LevelGraph graph;
        readonly Node dataNodeObject;
        
        public GatherDataInput(Player player, LevelGraph graph, Node dataNodeObject)
        {
            this.player = player;
            this.graph = graph;
            this.dataNodeObject = dataNodeObject;
            inputHelper = new SwitchInputHelper(player, dataNodeObject);
        }
        
        #region IDisposable implementation
        public void Dispose()
        {
            inputHelper.Dispose ();
        }
        #endregion

        public IPuzzleCommand GetCommand()
        {
            // Returns null until the helper reports a press. The helper's Dispose must still run
            // to remove its control.
            if (inputHelper.InputReceived) {
                return new GatherDataCommand(player, graph , dataNodeObject);
            }
            return null;
        }
    }
}
