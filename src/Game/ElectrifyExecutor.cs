/*
 * Decides on each run which electrifiable elements touch a switched-on electrifier. It kills the
 * player on contact and raises start or stop events when an element's state changes. The
 * electrifiable list is built once and combines unique multi-node elements with single-node ones.
 * Execute collects the touched elements by testing each one's box against each electrifier's
 * contact point. It also checks whether lightning touches the player, then compares each stored
 * Electrified flag with the new state.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class ElectrifyExecutor : IEnvironmentExecutor
    {
        private readonly List<IElectrifiable>      electrifiables;
        private readonly Player                    player;
        private readonly LevelGraph                graph;

        private Fenralor.Utils.Events.GlobalEvents   globalEvents;

        public ElectrifyExecutor (Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;

            List<Node> electrifiableNodes = graph.GetNodes<IElectrifiable>();
            electrifiables = graph.GetUniqueMultiNode<IElectrifiable>();

            for (int i = 0; i < electrifiableNodes.Count; i ++)
            {
                if (!(electrifiableNodes[i].SourceElement is MultiNodePuzzleElement))
                {
                    // MultiNodePuzzleElement elements are skipped here, so they enter the list
                    // only through GetUniqueMultiNode.
                    electrifiables.Add (electrifiableNodes[i].SourceElement as IElectrifiable);
                }
            }

            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
        }

        public bool Completed { get; private set; }
        public bool Final => false;
        public bool Continuous => true;

        public int Priority => 300;

        public bool First => !Final;

        public void Execute ()
        {
            List<Node> electrifierNodes = graph.GetNodes <IElectrifier> ();
            List<IElectrifiable> touchedElectrifiables = new List <IElectrifiable> ();

            for (int i = 0; i < electrifierNodes.Count; i ++)
            {
                IElectrifier electrifier = electrifierNodes[i].SourceElement as IElectrifier;

                if (electrifier.IsOn)
                {
                    Lightning lightning = electrifierNodes[i].SourceElement as Lightning;

                    // Lightning kills the player when it shares the player's node. Unanchored
                    // lightning with a previous node also kills when the player stands on that
                    // previous node.
                    if (lightning != null && (graph.OnSameNode (electrifierNodes[i], player.CurrentNode, false) ||
                        (lightning.Anchor == null && lightning.PreviousNode != null && graph.OnSameNode (lightning.PreviousNode, player.CurrentNode, false))))
                    {
                        HandleElectrocution (null);
                    }

                    for (int j = 0; j < electrifiables.Count; j++)
                    {
                        if (electrifiables[j] == null) continue;

                        if (electrifiables[j].CurrentBox.Contains (electrifier.ContactPoint))
                        {
                            // An element touched by several electrifiers is added more than once.
                            // The Contains test below treats that the same as once.
                            touchedElectrifiables.Add (electrifiables[j]);

                            // Only kills when the player is standing on this very element.
                            if (player.CurrentNode.SourceElement == (PuzzleElement)electrifiables[j])
                            {
                                HandleElectrocution (electrifiables[j]);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < electrifiables.Count; i ++)
            {
                bool previous = electrifiables[i].Electrified;
                bool current  = touchedElectrifiables.Contains(electrifiables[i]);

                electrifiables[i].Electrified = current;

                // Example: Electrified was false and the element is now touched, so a start event
                // is raised. Was true and now untouched raises a stop event. An unchanged state
                // raises nothing.
                if (!previous && current != false)
                {
                    globalEvents.Invoke(new ElectrifyStartEvent(electrifiables[i]));
                }
                else if (previous && !current)
                {
                    globalEvents.Invoke(new ElectrifyStopEvent(electrifiables[i]));
                }
            }

            Completed  = true;
        }

        public void Dispose ()
        {

        }


        /// <summary>
        /// Kills the player first, then plays the kill animation with an empty callback. It can be
        /// called several times within one Execute.
        /// </summary>
        private void HandleElectrocution (IElectrifiable electrifiable)
        {
            // Electrocution through a swimmable plays the water electrocution; a null
            // electrifiable from lightning counts as lightning electrocution.
            KillAnimator.KillType type = electrifiable is ISwimmable ? KillAnimator.KillType.WaterElectrocution : KillAnimator.KillType.LightningElectrocution;
            KillAnimator anim = new KillAnimator(player, type);

            player.Kill();

            anim.Animate(() => {});
        }
    }
}
