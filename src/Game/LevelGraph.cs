/*
 * Builds and maintains the puzzle's graph: one Node per puzzle element, extra nodes for each
 * multi-node element, the Links between nodes, and the pips shown on linkable nodes. The
 * constructor and RecomputeLinks follow the same sequence. Nodes are created or marked Dirty,
 * links are rebuilt from scratch through GraphHelper, PipGenerator refreshes pips while the flags
 * are still set, and every Dirty flag is cleared last. MarkSurroundingDirty flags a node and its
 * neighbours so that the next RecomputeLinks refreshes them. The other methods are spatial queries
 * over the node list, using boxes or squared distances around Position or SurfacePosition and
 * filtering by the element type T.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Swizzle;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Owns a PipGenerator that registers itself with the hide service, so Dispose must be called
    /// to unregister it.
    /// </summary>
    public class LevelGraph : IDisposable
    {
        /// <summary>
        /// The same list instance is shared with GraphHelper and PipGenerator and exposed through
        /// Nodes, and it is changed in place, so every holder sees additions and removals at once.
        /// </summary>
        private readonly List<Node> nodes;
        private readonly PipGenerator pipGenerator;

        public readonly GraphBlock[] Blocks;

        /// <summary>
        /// Replaced with a new list on each rebuild, so a list obtained from Links earlier goes
        /// stale after RecomputeLinks.
        /// </summary>
        private List<Link> links;
        /// <summary>
        /// Holds elements rather than nodes; nodes can hold many Node entries that share one of
        /// these elements as SourceElement.
        /// </summary>
        private List<MultiNodePuzzleElement> multiNodes;

        public LevelGraph(PuzzleElement[] puzzleElements, GraphBlock[] blocks)
        {
            Blocks = blocks;
            // Multi-node elements are collected before the nodes are built because
            // AddNodesForMultiNodes needs this list.
            multiNodes = new List<MultiNodePuzzleElement>();
            var multiNodeElements = puzzleElements.OfType<MultiNodePuzzleElement>();
            foreach (var element in multiNodeElements)
            {
                multiNodes.Add(element);
            }
            nodes = GraphHelper.CreateNodes(puzzleElements);

            GraphHelper.AddNodesForMultiNodes(multiNodes, nodes);

            links = GraphHelper.CreateLinksExcludingBlockedLinks(nodes);
            // Created only after nodes and links exist, because generating pips queries this graph
            // through NodeAbove and MultiNodeElements.
            pipGenerator = new PipGenerator(this);
            pipGenerator.GeneratePips(nodes);

            // Nodes start Dirty from their constructor; clearing the flags here means the first
            // RecomputeLinks only refreshes what is marked afterwards.
            for (int i = 0; i < nodes.Count; i++)
            {
                nodes[i].Dirty = false;
            }
        }

        public List<Node> Nodes { get { return nodes; } }
        public List<Link> Links { get { return links; } }
        public List<MultiNodePuzzleElement> MultiNodeElements { get { return multiNodes; } }

        public void Dispose()
        {
            pipGenerator.Dispose();
        }
		
        /// <summary>
        /// Keeps the multi-node elements that cast to T, dropping repeats found by Contains, in the
        /// order of MultiNodeElements; the cost grows with the square of the element count.
        /// </summary>
        public List<T> GetUniqueMultiNode<T>() where T : class
        {
			List<T> uniqueMultiNodes = new List<T>();
	        for (int i = 0; i < MultiNodeElements.Count; i++)
	        {
				if(MultiNodeElements[i] as T != null
					&& !uniqueMultiNodes.Contains(MultiNodeElements[i] as T))
				{
					uniqueMultiNodes.Add(MultiNodeElements[i] as T);
				}
	        }

			return uniqueMultiNodes;
        }

        /// <summary>
        /// For a multi-node element, the element is registered and GraphHelper appends its nodes,
        /// and the returned node is whatever is last in the list afterwards. A plain element gets
        /// one new Node, which starts Dirty, so the next RecomputeLinks builds its links and pip;
        /// nothing is linked here.
        /// </summary>
        public Node AddNode(PuzzleElement puzzleElement)
        {
            Node returnNode = null;
            if(puzzleElement is MultiNodePuzzleElement)
            {
                multiNodes.Add(puzzleElement as MultiNodePuzzleElement);
                GraphHelper.AddNodesForMultiNode(puzzleElement as MultiNodePuzzleElement, nodes);
                returnNode = nodes.Last();
            }
            else
            {
                returnNode = new Node(puzzleElement);
                nodes.Add(returnNode);
            }

            return returnNode;
        }

        /// <summary>
        /// Removing any node of a multi-node element removes all nodes of that element and the
        /// element itself. For a single node, its pip is destroyed too. The links list is not
        /// touched, so it can still refer to the removed node until the next RecomputeLinks.
        /// </summary>
        public void RemoveNode(Node node)
        {
            if(node.SourceElement is MultiNodePuzzleElement)
            {
                var deleteNodes = GetNodesForMultiNode(node.SourceElement as MultiNodePuzzleElement);
                for (int i = 0; i < deleteNodes.Count; i++)
                {
                    nodes.Remove(deleteNodes[i]);
                }
                multiNodes.Remove(node.SourceElement as MultiNodePuzzleElement);
            }
            else
            {
                nodes.Remove(node);
                pipGenerator.DeletePip(node);
            }
        }

        /// <summary>
        /// The element must own a node in the graph; when none matches, FirstOrDefault yields null
        /// and RemoveNode(Node) receives it.
        /// </summary>
        public void RemoveNode(PuzzleElement puzzleElement)
        {
            var node = nodes.FirstOrDefault((elm) => elm.SourceElement == puzzleElement);
            RemoveNode(node);
        }

        /// <summary>
        /// Matches by reference and returns the first hit; for a multi-node element this is only
        /// the first of its nodes.
        /// </summary>
        public Node GetNode(PuzzleElement element)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].SourceElement == element)
                {
                    return nodes[i];
                }
            }
            return null;
        }

        public Node GetNode<T>()
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].SourceElement is T)
                {
                    return nodes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A null limitToBlock means any block; otherwise the element's ParentBlock must be that
        /// exact block.
        /// </summary>
        public List<Node> GetNodes<T>(GraphBlock limitToBlock = null)
        {
            var foundNodes = new List<Node>();
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].SourceElement is T)
                {
                    if(limitToBlock == null || nodes[i].SourceElement.ParentBlock == limitToBlock)
                    {
                        foundNodes.Add(nodes[i]);
                    }
                }
            }
            return foundNodes;
        }

        public bool NodeExists(Node node)
        {
            return nodes.Contains(node); 
        }

        /// <summary>
        /// The order of a and b does not matter and the link's direction is ignored; returns null
        /// when the two nodes are not linked.
        /// </summary>
        public Link GetLink(Node a, Node b)
        {
            for (int i = 0; i < links.Count; i++)
            {
                var link = links[i];
                if ((link.NodeA == a && link.NodeB == b)
                    || (link.NodeA == b && link.NodeB == a))
                {
                    return link;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the links that has this node, may it be at the A or B side, taking into account the direction of the link if !includeInactiveLinks
        /// </summary>
        /// <param name="node"></param>
        /// <param name="includeInactiveLinks">also one-way links that cannot be taken from this node</param>
        /// <returns></returns>
        public List<Link> GetLinksFrom(Node node, bool includeInactiveLinks = false)
        {
            // Example: a link with NodeA = n and direction BtoA is returned for n only when
            // includeInactiveLinks is true, but it is returned for NodeB either way.
            var returnLinks = new List<Link>();
            for (int i = 0; i < links.Count; i++)
            {
                // A bidirectional link, or any link when inactive ones are included, counts from either
                // end. Otherwise a one-way link counts only from its source end.
                if    ((links[i].NodeA == node || links[i].NodeB == node)
                   &&  (links[i].direction == Link.Direction.Bidirectional || includeInactiveLinks))
                {
                    returnLinks.Add(links[i]);
                    continue;
                }

                // Reached only for one-way links when inactive ones are excluded, so the link is
                // returned only from the end it leaves.
                if (links[i].NodeA == node && links[i].direction == Link.Direction.AtoB)
                {
                    returnLinks.Add(links[i]);
                }
                else if (links[i].NodeB == node && links[i].direction == Link.Direction.BtoA)
                {
                    returnLinks.Add(links[i]);
                }
            }
            return returnLinks;
        }

        /// <summary>
        /// Without includeLevel the walkable surfaces of the level are left out, without
        /// includeLinkless the linkable nodes that have no links, and without includeNodesBelow the
        /// nodes lower than the sample's surface.
        /// </summary>
        public List<Node> GetNearby<T>(Node sample, bool flattenHeight = false, bool debug = false,
            bool includeLevel = true, bool includeLinkless = true, bool includeNodesBelow = true)
        {
            // Searches around the sample's surface point rather than its Position, while the
            // targets are measured from their Position.
            var nearby = GetNearby<T>(sample.SurfacePosition, flattenHeight, false, debug);
            // Example with includeNodesBelow false and a sample surface at y 1: a node at y 0.95
            // stays and one at y 0.85 is removed. A linkable node counts as linkless only when it
            // has no links, one-way links included.
            nearby.RemoveAll(node => (!includeLevel && node.SourceElement.IsWalkable())
                || (!includeLinkless && node.SourceElement.IsLinkable && GetLinksFrom(node, true).Count == 0)
                || (!includeNodesBelow && node.Position.y < sample.SurfacePosition.y - 0.1f));
            return nearby;
        }

        /// <summary>
        /// Matches T nodes whose offset has a squared length below 1.21, that is, a distance below
        /// 1.1. A node one unit away on an axis matches; a diagonal neighbour at about 1.41 does
        /// not. flattenHeight drops y from both points; useBasePosition measures from the element's
        /// BasePosition instead of the node's Position.
        /// </summary>
        public List<Node> GetNearby<T>(Vector3 position, bool flattenHeight = false, bool useBasePosition = false, bool debug = false)
        {
            var matched = new List<Node>();


            for (int i = 0; i < nodes.Count; i++)
            {
                var nodePosition = useBasePosition ? nodes[i].SourceElement.BasePosition : nodes[i].Position;
                var offset = !flattenHeight ? nodePosition - position : nodePosition.xoz() - position.xoz();

                if (nodes[i].SourceElement is T)
                {
                    // The lines last ten seconds. The half drawn from the query point is green
                    // inside the radius and red outside it, and the half drawn from the node is
                    // white.
                    if (debug)
                    {
                        Color color = offset.sqrMagnitude < 1.21f ? Color.green : Color.red;
                        Debug.DrawLine(position, position + (nodePosition - position) * 0.5f, color, 10f);
                        Debug.DrawLine(nodePosition, nodePosition + (position - nodePosition) * 0.5f, Color.white, 10f);
                    }
                }

                if (nodes[i].SourceElement is T && offset.sqrMagnitude < 1.21f)
                {
                    matched.Add(nodes[i]);
                }
            }

            return matched;
        }

        /// <summary>
        /// The box is 2 wide and deep and 1 tall around the sample's Position, so it reaches one
        /// unit out in x and z and half a unit up and down; the sample itself is excluded.
        /// </summary>
        public List<Node> GetNodesInBlockShape<T>(Node sample) where T : IPuzzleObjectProperty
        {
            var blockBounds = new Bounds(sample.Position, new Vector3(2, 1, 2));

            return GetNodesInBounds<T>(nodes, sample, blockBounds);
        }

        /// <summary>
        /// Two overlapping boxes form a plus: one reaches 1.1 along x and 0.5 along z, the other
        /// 0.55 along x and 1.1 along z, and each is heightModifier tall in total. A diagonal node
        /// at (1,0,1) from the sample falls in neither.
        /// </summary>
        public List<Node> GetNodesInPlusShape<T>(Node sample, float heightModifier = 1, bool debug = false) where T : IPuzzleObjectProperty
        {
            var cross1 = new Bounds(sample.Position, new Vector3(2.2f, 1 * heightModifier, 1));
            var cross2 = new Bounds(sample.Position, new Vector3(1.1f, 1 * heightModifier, 2.2f));

            if (debug)
            {
                cross1.DrawInDebug(Color.yellow, 10);
                cross2.DrawInDebug(Color.yellow, 10);
            }

            return GetNodesInBounds<T>(nodes, sample, cross1, cross2);
        }

        /// <summary>
        /// Tests every node against each box in turn, so a node inside more than one box is added
        /// once per box.
        /// </summary>
        private static List<Node> GetNodesInBounds<T>(List<Node> nodes, Node sample, params Bounds[] bounds) where T : IPuzzleObjectProperty
        {
            var matched = new List<Node>();

            for (int i = 0; i < nodes.Count; i++)
            {
                for (int j = 0; j < bounds.Length; j++)
                {
                    if (nodes[i] != sample && bounds[j].Contains(nodes[i].Position) && nodes[i].SourceElement is T)
                    {
                        matched.Add(nodes[i]);
                    }	
                }
            }

            return matched;
        }

        /// <summary>
        /// Squared distances to each node's surface point keep the same ordering as true distances.
        /// On a tie the earlier node is kept, and null is returned when no element is a T.
        /// </summary>
        public Node FindNearest<T>(Vector3 position) where T : IPuzzleObjectProperty
        {
            var nearestDist = float.PositiveInfinity;
            Node nearest = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].SourceElement is T)
                {
                    var dist = Vector3.SqrMagnitude(position - nodes[i].SurfacePosition);
                    if (dist < nearestDist)
                    {
                        nearestDist = dist;
                        nearest = nodes[i];
                    }
                }
            }
            return nearest;
        }

        public List<Node> GetNeighbouring<T>(Node sample) where T : IPuzzleObjectProperty
        {
            return GetNeighbouring<T>(sample.SurfacePosition);
        }

        /// <summary>
        /// Keeps nearby T nodes whose surface height differs from the location's by at least 0.1
        /// and that line up with it on x or on z within 0.1; the radius is measured from their
        /// Position. Example from (0,0,0): a surface at (1,0.5,0) is kept, (1,0,0) is dropped as
        /// the same height, and (0.5,0.5,0.5) is dropped as off both axes.
        /// </summary>
        public List<Node> GetNeighbouring<T>(Vector3 location) where T : IPuzzleObjectProperty
        {
            var sameFloorNodes = new List<Node>();
            var nearbyNodes = GetNearby<T>(location);
            foreach (var node in nearbyNodes)
            {	
                if (Math.Abs(node.SurfacePosition.y - location.y) < 0.1f)
                {
                    continue;
                }

                if (Math.Abs(node.SurfacePosition.x - location.x) >= 0.1f &&
                    Math.Abs(node.SurfacePosition.z - location.z) >= 0.1f)
                {
                    continue;
                }

                sameFloorNodes.Add(node);
            }

            return sameFloorNodes;
        }

        /// <summary>
        /// Goes through the links that can be taken from the mirror and returns the first far end
        /// lying opposite the mirroree in the horizontal plane, meaning the dot product of the
        /// flattened unit directions is below -0.5. Example: with the mirroree due west, a linked
        /// node due east gives -1 and is returned, and one due north gives 0 and is skipped.
        /// </summary>
        public Node LinkedNodeAcross(Node mirroree, Node mirror)
        {
            var links = GetLinksFrom(mirror);
            var direction = (mirroree.SurfacePosition.xoz() - mirror.SurfacePosition.xoz()).normalized;

            for (int i = 0; i < links.Count; i++)
            {
                var otherTransposeDirection = (links[i].Other(mirror).SurfacePosition.xoz() - mirror.SurfacePosition.xoz()).normalized;
                if (Vector3.Dot(direction, otherTransposeDirection) < -0.5f)
                {
                    return links[i].Other(mirror);
                }
            }

            return null;
        }

        /// <summary>
        /// The box is 0.9 wide and deep, catching nodes within 0.45 of the point horizontally, and
        /// heightMultiplier tall in total, split evenly above and below the point.
        /// </summary>
        public List<Node> GetNodesAtPosition<T>(Vector3 position, float heightMultiplier = 1, bool debug = false)
        {
            var targetBounds = new Bounds(position, new Vector3(0.9f, 1 * heightMultiplier, 0.9f));
            if (debug)
            {
                targetBounds.DrawInDebug(Color.red, 10);
            }

            var nodesInPosition = new List<Node>();
            for (int i = 0; i < nodes.Count; i++)
            {
                if (targetBounds.Contains(nodes[i].Position) && nodes[i].SourceElement is T)
                {
                    nodesInPosition.Add(nodes[i]);
                }
            }
            return nodesInPosition;
        }

        /// <summary>
        /// Looks one unit beyond the mirror, continuing the line from the mirroree through the
        /// mirror, in a column 0.9 wide and 12 tall centred there. Of the linkable nodes whose
        /// surface lies in that column and strictly below the mirror's surface, the highest is
        /// returned, or null if there are none.
        /// </summary>
        public Node UnlinkedNodeAcrossForPushing(Node mirroree, Node mirror)
        {
            var direction = (mirror.SurfacePosition.xoz() - mirroree.SurfacePosition.xoz()).normalized;

            //get all nodes on the mirror
            var newBounds = new Bounds(mirror.Position + direction * 1, new Vector3(0.9f, 12, 0.9f));

            float highestHeight = float.NegativeInfinity;
            Node highestNode = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i] == mirroree && nodes[i] == mirror)
                {
                    continue;
                }

                if (newBounds.Contains(nodes[i].SurfacePosition)
                    && nodes[i].SourceElement.IsLinkable
                    && mirror.SurfacePosition.y > nodes[i].SurfacePosition.y
                    && nodes[i].SurfacePosition.y > highestHeight)
                {
                    highestHeight = nodes[i].SurfacePosition.y;
                    highestNode = nodes[i];
                }
            }
            return highestNode;
        }

        /// <summary>
        /// innerBounds narrows the footprint from 0.5 to 0.45 either side of the node; the height
        /// stays 1 and the node itself is excluded.
        /// </summary>
        public List<Node> NodesVertical<T>(Node node, bool innerBounds = false) where T : IPuzzleObjectProperty
        {
            Bounds blockBounds;
            if (innerBounds)
            {
                blockBounds = new Bounds(node.Position, new Vector3(0.9f, 1, 0.9f));
            }
            else
            {
                
                blockBounds = new Bounds(node.Position, new Vector3(1, 1, 1));
            }

            return GetNodesInBounds<T>(nodes, node, blockBounds);
        }

        /// <summary>
        /// True when nodeB's Position lies within half a unit of nodeA's Position on every axis.
        /// </summary>
        public bool OnSameNode(Node nodeA, Node nodeB, bool debug = false)
        {
            var nodeABounds = new Bounds(nodeA.Position, new Vector3(1, 1, 1));

            if (debug)
            {
                nodeABounds.DrawInDebug(Color.red, 10);
            }

            return nodeABounds.Contains(nodeB.Position);
        }

        /// <summary>
        /// Input a node to check for a tile node above with the same x and z values
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public Node NodeAbove<T>(Node node, bool debug = false)
        {
            // NodesAbove is sorted highest first, so the last entry is the lowest node above,
            // which is the one nearest the origin.
            var nodes = NodesAbove<T>(node, debug);
            return nodes.LastOrDefault();
        }

        public List<Node> NodesAbove<T>(Node node, bool debug = false)
        {
            return NodesInDirection<T>(node, Vector3.up, debug);
        }

        public Node NodeBelow<T>(Node nodeOnTop, bool debug = false)
        {
            // The list is sorted highest first, so the first entry is the highest node below,
            // which is the one nearest the origin.
            var nodes = NodesBelow<T>(nodeOnTop, debug);
            return nodes.FirstOrDefault();
        }

        public List<Node> NodesBelow<T>(Node nodeOnTop, bool debug = false)
        {
            return NodesInDirection<T>(nodeOnTop, Vector3.down, debug);
        }

        /// <summary>
        /// Only Vector3.up and Vector3.down are handled; any other direction leaves isOnSearchSide
        /// false and the result empty.
        /// </summary>
        private List<Node> NodesInDirection<T>(Node origin, Vector3 direction, bool debug = false)
        {
            List<Node> targetNodes = new List<Node>();

            // Starts from a box 0.6 by 0.1 by 0.6 placed 0.7 behind the origin's surface, then
            // stretches it to 12 units past the origin's Position. Targets must therefore sit
            // within 0.3 of the origin in x and z, and the surface-height test below discards
            // anything on the wrong side.
            Bounds nodeBounds = new Bounds(origin.SurfacePosition + -direction * 0.7f, new Vector3(1, 0, 1) / 2 + Vector3.one * 0.1f);
            nodeBounds.Encapsulate(origin.Position + direction * 12);

            if (debug)
            {
                nodeBounds.DrawInDebug(Color.red, 10);
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                var target = nodes[i];
                if (target == origin)
                {
                    continue;
                }

                var isOnSearchSide = false;
                if (direction == Vector3.down)
                {
                    isOnSearchSide = target.SurfacePosition.y < origin.SurfacePosition.y;
                }
                else if (direction == Vector3.up)
                {
                    isOnSearchSide = target.SurfacePosition.y > origin.SurfacePosition.y;
                }

                if (target.SourceElement is T && nodeBounds.Contains(target.SurfacePosition))
                {
                    if (isOnSearchSide)
                    {
                        targetNodes.Add(target);
                    }
                }
            }

            //order by highest to lowest
            targetNodes.Sort((a, b) => b.SurfacePosition.y.CompareTo(a.SurfacePosition.y));

            return targetNodes;
        }

        /// <summary>
        /// Hands the padded box between a and b to GraphHelper together with every node, passing
        /// ignore through.
        /// </summary>
        public bool IsObstructed(Node a, Node b, Node ignore = null)
        {
            var linkBounds = Link.CreateTallBounds(a, b);
            return GraphHelper.TestIfLinkIsBlocked(linkBounds, a, b, nodes, ignore);
        }

        public bool IsObstructed(Node a, Node b, List<Node> ignore)
        {
            var linkBounds = Link.CreateTallBounds(a, b);
            return GraphHelper.TestIfLinkIsBlocked(linkBounds, a, b, nodes, ignore);
        }

        public void MarkSurroundingDirty(params Node[] nodes)
        {
            MarkSurroundingDirty(false, nodes);
        }

        /// <summary>
        /// Flags each given node and every node within 1.1 of it horizontally at any height; the
        /// node itself matches at distance zero. The flags stay set until RecomputeLinks clears
        /// them.
        /// </summary>
        public void MarkSurroundingDirty(bool debug, params Node[] nodes)
        {
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].Dirty = true;
                var neighbours = GetNearby<PuzzleElement>(nodes[i], true, debug);
                for (int j = 0; j < neighbours.Count; j++)
                {
                    if (debug)
                    {
                        Debug.DrawLine(nodes[i].Position, neighbours[j].Position, Color.cyan, 10);
                    }

                    neighbours[j].Dirty = true;
                }
            }
        }

        /// <summary>
        /// The order of steps matters. Multi-node nodes are refreshed first, and surfaces under
        /// changed multi-node elements are flagged so they are processed too. Dirty single nodes
        /// then re-read their transforms, links are rebuilt for the whole graph, and pips are
        /// refreshed while Dirty is still set. Clearing the flags any earlier would leave
        /// UpdatePips with no dirty single nodes.
        /// </summary>
        public void RecomputeLinks()
        {
            GraphHelper.UpdateNodesForMultiNode(multiNodes, nodes);

            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Dirty && nodes[i].SourceElement is MultiNodePuzzleElement)
                {
                    // Every ISurface node in the column under a changed multi-node element is
                    // flagged, at any depth.
                    var floors = NodesBelow<ISurface>(nodes[i]);
                    for (int j = 0; j < floors.Count; j++)
                    {
                        floors[j].Dirty = true;
                    }
                }
            }

            // A changed element (broken, molten) may have a new surface height.
            for (int i = 0; i < nodes.Count; i++)
            {
                // Elements that test false are skipped, and their node keeps its last position.
                if (nodes[i].Dirty && !(nodes[i].SourceElement is MultiNodePuzzleElement) && nodes[i].SourceElement)
                {
                    nodes[i].UpdatePosition();
                }
            }

            // Links are rebuilt from every node, not only the dirty ones.
            links = GraphHelper.CreateLinksExcludingBlockedLinks(nodes);
            pipGenerator.UpdatePips(nodes);

            for (int i = 0; i < nodes.Count; i++)
            {
                nodes[i].Dirty = false;
            }
        }

        /// <summary>
        /// Collects the nodes owned by any of the given elements, in node-list order; an empty
        /// argument gives an empty list.
        /// </summary>
        public List<Node> GetNodesForMultiNode(params MultiNodePuzzleElement[] elements)
        {
            var coveredNodes = new List<Node>();

            for (int i = 0; i < nodes.Count; i++)
            {
                for (int j = 0; j < elements.Length; j++)
                {
                    if (nodes[i].SourceElement == elements[j])
                    {
                        coveredNodes.Add(nodes[i]);
                    }
                }
            }

            return coveredNodes;
        }

        /// <summary>
        /// A node counts as stacked only on a linkable node, and only the lowest node above is
        /// checked. Its base Position must be less than 0.1 above this node's surface: with a
        /// surface at 1.0, a node at y 1.05 is stacked and one at y 1.5 is not.
        /// </summary>
        public Node GetNodeStackedOnTop<T>(Node node)
        {
            if (!node.SourceElement.IsLinkable)
            {
                return null;
            }

            var nodeAbove = NodeAbove<T>(node);
            if (nodeAbove != null && nodeAbove.Position.y - node.SurfacePosition.y < 0.1f)
            {
                return nodeAbove;
            }

            return null;
        }

        public bool HasNodeStackedOnTop<T>(Node node)
        {
            return GetNodeStackedOnTop<T>(node) != null;
        }
    }
}
