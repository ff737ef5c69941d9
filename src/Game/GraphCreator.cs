/*
 * Builds the level graph and draws it for debugging. Start collects the GraphBlocks under this
 * object and flattens their PuzzleElements, which the blocks gathered in Awake, since Unity runs
 * Awake before Start. It builds a LevelGraph from those elements and blocks and passes it to the
 * World service. OnDrawGizmos colours each node by the kind of element it comes from. It draws
 * each link as an arched line, red for one-way links and white for links that go both ways.
 */
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class GraphCreator : MonoBehaviour
    {
        /// <summary>
        /// This is the number of straight pieces used to approximate each link's curve; a higher
        /// value gives a smoother arc.
        /// </summary>
        private const int LINE_SEGMENTS = 15;

        public LevelGraph graph;


        private World world;

        protected void Start()
        {
            GraphBlock[] graphBlocks = GetComponentsInChildren<GraphBlock>();
            // The elements come in block order, then in each block's own child order.
            graph = new LevelGraph(GetPuzzleElements(graphBlocks), graphBlocks);

            world = GlobalServiceLocator.Instance.Get<World>();
            world.SetGraph(graph);
        }

        private PuzzleElement[] GetPuzzleElements(GraphBlock[] graphBlocks)
        {
            List<PuzzleElement> puzzleElements = new List<PuzzleElement>();
            for (int i = 0; i < graphBlocks.Length; i++)
            {
                puzzleElements.AddRange(graphBlocks[i].PuzzleElements);
            }

            return puzzleElements.ToArray();
        }

        protected void OnDrawGizmos()
        {
            if (graph != null)
            {
                //draw the nodes
                for (int i = 0; i < graph.Nodes.Count; i++)
                {
                    Node node = graph.Nodes[i];
                    // Walkable surfaces get a large translucent sphere, and other surfaces get a
                    // small opaque dot.
                    if (node.SourceElement is ISurface)
                    {
                        if ((node.SourceElement as ISurface).IsWalkable)
                        {
                            //for nodes we want them to be visible so we want to have more transparency
                            Gizmos.color = new Color(0, 0, 0, 0.5f);
                            Gizmos.DrawSphere(node.SurfacePosition, 0.15f);
                        }
                        else
                        {
                            Gizmos.color = Color.black;
                            Gizmos.DrawSphere(node.SurfacePosition, 0.05f);
                        }
                    }
                    //debug boxes
                    Box b = node.SourceElement as Box;
                    // The `as` cast yields null for other types, and Unity's bool conversion on
                    // objects makes the check false. These type checks are independent rather than
                    // else-if, so a matching element's sphere is drawn over the surface dot.
                    if (b)
                    {
                        Gizmos.color = new Color(1f, 1f, 0f, 0.5f);
                        Gizmos.DrawSphere(node.SurfacePosition, 0.15f);
                    }

                    Water w = node.SourceElement as Water;
                    if (w)
                    {
                        Gizmos.color = new Color(0f, 0f, 1f, 0.5f);
                        Gizmos.DrawSphere(node.SurfacePosition, 0.15f);
                    }

                    Bus bus = node.SourceElement as Bus;
                    if (bus)
                    {
                        Gizmos.color = new Color(1f, 1f, 0f, 0.5f);
                        Gizmos.DrawSphere(node.SurfacePosition, 0.15f);
                    }

                    Stairs s = node.SourceElement as Stairs;
                    if (s)
                    {
                        Gizmos.color = new Color(0f, 1f, 1f, 0.5f);
                        Gizmos.DrawSphere(node.SurfacePosition, 0.15f);
                    }

                    Gas g = node.SourceElement as Gas;
                    if (g)
                    {
                        Gizmos.color = new Color(1f, 1f, 1f, 0.5f);
                        // The gas sphere uses radius 0.25, larger than the 0.15 used for the other
                        // element types.
                        Gizmos.DrawSphere(node.SurfacePosition, 0.25f);
                    }
                }
                //draw the links
                for (int i = 0; i < graph.Links.Count; i++)
                {
                    Link link = graph.Links[i];
                    // One-way links (drops) are red and links that can be walked both ways are white.
                    if (link.direction != Link.Direction.Bidirectional)
                        Gizmos.color = Color.red;
                    else
                        Gizmos.color = Color.white;

                    // Segment indices 0 to 14 cover the whole span from NodeA to NodeB.
                    for (int x = 0; x < LINE_SEGMENTS; x++)
                    {
                        DrawCurveSegment(link.NodeA.SurfacePosition, link.NodeB.SurfacePosition, x, LINE_SEGMENTS);
                    }
                }
            }
        }

        private static void DrawCurveSegment(Vector3 startPos, Vector3 endPos, int current, int max)
        {
            // The lift scale is the vertical gap plus 0.1, so level links still arch. For example,
            // nodes at y=0 and y=1 give a height of 1.1.
            float height = Mathf.Abs(startPos.y - endPos.y) + 0.1f; //the maximum height of the curve
            // The two t values bound one segment. For current=0 they are 0 and 1/15, and for
            // current=14 they are 14/15 and 1.
            float t1 = current / (float)max;
            float t2 = (current + 1) / (float)max;

            Vector3 dif = endPos - startPos;
            // Each point lies on the straight line from start to end, raised by
            // InverseQuadratic(t) times height.
            Vector3 addHeight1 = Vector3.up * Math.InverseQuadratic(t1) * height;
            Vector3 addHeight2 = Vector3.up * Math.InverseQuadratic(t2) * height;

            // Consecutive segments share endpoints, because one segment's t2 is the next segment's
            // t1, so together they form an unbroken curve.
            Gizmos.DrawLine(startPos + dif * t1 + addHeight1, startPos + dif * t2 + addHeight2);

        }
    }
}
