/*
 * Keeps each emitter's output in line with its switch state. For each emitter captured at
 * construction that is switched on with nothing emitted near its origin, it instantiates a prefab
 * of its emission type. The prefab faces the emission direction and is added to the graph, and is
 * set aflame the first time if requested. A switched-off emitter has every emitted node near its
 * origin put out if burning, removed and destroyed. Completed is set true after each Execute.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class EmissionExecutor : IEnvironmentExecutor
    {
        private readonly LevelGraph          graph;
        private readonly List<Node>          emitters;
        private readonly EmissionPrefabLibrary    emissionPrefabLib;
        private readonly ActiveFireService   fireService;

        public EmissionExecutor(Player player, LevelGraph graph)
        {
            this.graph        = graph;
            emissionPrefabLib = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<EmissionPrefabLibrary>();
            fireService       = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<ActiveFireService>();

            emitters          = graph.GetNodes<IEmitter>();
        }

        public int Priority    => 98;
        public bool Completed   {get; set;}
        public bool Continuous => false;
        public bool Final      => false;
        public bool First      => !Final;

        public void Execute()
        {
            for (int i = 0; i < emitters.Count; i++)
            {
                IEmitter emitter = emitters[i].SourceElement as IEmitter;

                List<Node> emittedNodes = graph.GetNearby<IEmitted>(emitter.EmissionOrigin, false, false, false);

                // An emitter that is on but already has something at its origin spawns nothing, so
                // each call adds at most one emission per emitter.
                bool nothingHere     = emittedNodes.Count == 0;

                if (nothingHere && emitters[i].SourceElement.SwitchableSwitchedOn())
                {
                    GameObject newEmittedObject = emissionPrefabLib.InstantiateEmissionPrefab(emitter.EmissionType, emitter.EmissionOrigin, Quaternion.LookRotation(emitter.EmissionDirection));
                    // The graph gets the PuzzleElement found among the instance's children, not
                    // the root object.
                    PuzzleElement emitted = newEmittedObject.GetComponentInChildren<PuzzleElement>();
                    graph.AddNode(emitted);


                    if (emitter.IgniteOnStart)
                    {
                        IFlammable flammableEmitted = emitted as IFlammable;
                        flammableEmitted.SetAflame();
                        // Cleared after the first ignition, so later emissions from this emitter
                        // start unlit.
                        emitter.IgniteOnStart = false;
                    }
                }
                else if (!emitters[i].SourceElement.SwitchableSwitchedOn())
                {
                    for (int j = 0; j < emittedNodes.Count; j++)
                    {
                        if (emittedNodes[j].SourceElement is IFlammable flammable && flammable.IsAflame)
                        {
                            // Burning emissions are extinguished through the fire service before
                            // their node is removed and destroyed.
                            fireService.Extinguish(graph, flammable);
                        }

                        graph.RemoveNode(emittedNodes[j]);
                        Object.Destroy(emittedNodes [j].SourceElement.gameObject);
                    }
                }
            }

            Completed = true;
        }

        public void Dispose()
        {
        }
    }
}
