/*
 * Keeps floatable objects either resting on the surface beneath them or riding the water surface,
 * then refreshes the positions of all floatable nodes. For each floatable it finds the first
 * swimmable whose bounding box is hit by a downward ray from the node and whose level is above
 * zero. It then looks for a supporting surface, either directly below or stacked on the same node.
 * The object rests on that surface when the surface plus its height comes within 0.05 of the
 * water; otherwise it floats at water height. The executor is continuous and reports Completed
 * after its first pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class FloatExecutor : IEnvironmentExecutor, IDisposable
    {
        private readonly LevelGraph graph;
        private readonly List<ISwimmable> swimmables = new List<ISwimmable>();
        private readonly List<Node> floatNodes = new List<Node>();
        private readonly Player player;

        public FloatExecutor(Player player, LevelGraph graph)
        {
            this.graph = graph;
            this.player = player;

            // Swimmables and floatables are gathered once here, so nodes added to the graph later
            // are not processed.
            swimmables = graph.GetUniqueMultiNode<ISwimmable>();
            floatNodes = graph.GetNodes<IFloatable>();
        }

        public bool Completed { get; private set; }
        public bool Continuous { get { return true; } }
        public bool Final { get { return false; } }
        public int Priority { get { return 100; } }
        public bool First => !Final;

        public void Execute()
        {
            for (int i = 0; i < floatNodes.Count; ++i)
            {
                // is the source valid?
                Node floatNode = floatNodes[i];

                // Nodes without a source element are skipped before the cast below.
                if(floatNode.SourceElement == null)
                {
                    continue;
                }

                IFloatable floatObject = floatNodes[i].SourceElement as IFloatable;

                ISwimmable swim = FindSwimmable(floatNode, swimmables);

                Node underNode = graph.NodeBelow<ISurface>(floatNode);

                // With no surface directly below, vertically stacked surfaces are searched, and
                // the first one OnSameNode accepts is used as support.
                if (underNode == null)
                {
                    List<Node> nodes = graph.NodesVertical<ISurface>(floatNode);

                    for (int idx = 0; idx < nodes.Count; ++idx)
                    {
                        if (graph.OnSameNode(nodes[idx], floatNode))
                        {
                            underNode = nodes[idx];
                            break;
                        }
                    }
                }
                bool wasFloating = floatObject.IsFloating;

                if (swim != null)
                {
                    // Example: surface y 1.0, object height 0.5, water 1.52 gives 1.5 >= 1.47, so
                    // the object sits on the surface with water level 0.
                    if (underNode != null && underNode.SurfacePosition.y + floatObject.ObjectHeight >= swim.SurfaceHeight - 0.05f)
                    {
                        floatNode.MoveNode(underNode.SurfacePosition);
                        floatObject.SetWaterLevel(0f);
                        floatObject.IsFloating = false;
                    }
                    else
                    {
                        Vector3 pos = floatNode.Position;
                        pos.y = swim.SurfaceHeight;

                        floatNode.MoveNode(pos);
                        floatObject.SetWaterLevel(swim.SurfaceHeight + 0.05f);
                        floatObject.IsFloating = true;
                    }
                }
                else
                {
                    floatObject.IsFloating = false;
                }

                // A player standing on this floatable is moved visually with it.
                if (player.CurrentNode == floatNodes[i])
                {
                    player.SetAnimatedPosition(floatNodes[i].SurfacePosition);
                }

                // we don't need to graph update every frame -- just mark it dirty so it updates on the graph update
                if (wasFloating != floatObject.IsFloating)
                {
                    graph.MarkSurroundingDirty(floatNode);
                }
            }

            // Positions are refreshed in a separate pass, after every floatable has been moved.
            for (int i = 0; i < floatNodes.Count; ++i)
            {
                floatNodes[i].UpdatePosition();
            }

            Completed = true;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns the first match in list order, or null when no swimmable lies below the node or
        /// none has water in it.
        /// </summary>
        private static ISwimmable FindSwimmable(Node floatNode, List<ISwimmable> swimmables)
        {
            for (int i = 0; i < swimmables.Count; ++i)
            {
                Ray ray = new Ray(floatNode.Position, -Vector3.up);
				if (swimmables[i].BoundingBox.IntersectRay(ray) && swimmables[i].CurrentLevel > 0f)
                {
                    return swimmables[i];
                }
            }

            return null;
        }
    }
}
