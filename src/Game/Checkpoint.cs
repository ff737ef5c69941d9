/*
 * A puzzle element marking a checkpoint, whose graphic MarkUsed hides. DisableVisitedAreas removes
 * from the level graph every surface node reachable from the tile in front of the checkpoint,
 * without letting the walk pass through the checkpoint's own tile, and then rebuilds the links. In
 * the editor it draws a flag with a small sphere showing its forward side.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Fenralor.Utils.Actors;

namespace Game
{
    public class Checkpoint : PuzzleElement
    {	
		[SerializeField] private GameObject graphic;

		public override bool IsLinkable { get { return false; } }

		protected void OnDrawGizmos()
		{
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(transform.position, 0.3f);
			Vector3 antennaSize = new Vector3(0.03f, 1f, 0.03f);
			Vector3 antennaBaseAnchor = transform.position + Vector3.up * 0.3f;
			Gizmos.DrawCube(antennaBaseAnchor + Vector3.up * antennaSize.y / 2f, antennaSize);
			Vector3 antennaStart = antennaBaseAnchor + Vector3.up * 1f;
			Vector3 antennaHalf = antennaBaseAnchor + Vector3.up * 0.8f;
			antennaHalf += transform.right * 0.3f;
			antennaHalf += transform.forward * 0.3f;
			Vector3 antennaEnd = antennaBaseAnchor + Vector3.up * 0.6f;	
			Gizmos.DrawLine(antennaStart, antennaHalf);
			Gizmos.DrawLine(antennaHalf, antennaEnd);

			// The small sphere one unit forward marks the side whose area DisableVisitedAreas
			// removes.
			Gizmos.DrawSphere(transform.position + transform.forward, 0.1f);
		}

		public void MarkUsed()
		{
			if (graphic != null)
			{
				graphic.SetActive(false);
			}
		}

		/// <summary>
		/// The source node's SourceElement must be a Checkpoint, or the cast below throws.
		/// </summary>
		public static void DisableVisitedAreas(LevelGraph graph, Node source)
		{
			// Links are rebuilt first so the walk sees the current graph, and again at the end
			// after nodes have been removed.
			graph.RecomputeLinks();
			// The area in front is the tile one unit along the checkpoint's forward; 1000 multiplies
			// the height searched, so its surfaces are found at any height.
			var nodes = graph.GetNodesAtPosition<ISurface>(source.Position + ((Checkpoint)source.SourceElement).transform.forward, 1000, false);

			// Seeding visited with the nodes on the checkpoint's own tile keeps the walk from
			// crossing back through it.
			HashSet<Node> visited = new HashSet<Node>();
			var sourceNodes = graph.GetNodesAtPosition<ISurface>(source.Position, 1.0f, false);
			
			foreach (Node node in sourceNodes)
			{
				visited.Add(node);
			}

			foreach (Node node in nodes)
			{
				DisableNodesRecursive(graph, node, visited);
			}
						
			graph.RecomputeLinks();
		}

		static private void DisableNodesRecursive(LevelGraph graph, Node source, HashSet<Node> visited)
		{
			// Links are read before the node is removed, so the walk still knows its neighbours.
			List<Link> links = graph.GetLinksFrom(source, false);
			source.Dirty = true;
			visited.Add(source);
			graph.RemoveNode(source);

			foreach (Link link in links)
			{
				Node newSource = link.Other(source);

				// The visited set stops cycles; the walk is depth-first, so recursion depth grows
				// with the size of the reachable area.
				if (visited.Contains(newSource))
				{
					continue;
				}

				DisableNodesRecursive(graph, newSource, visited);
			}
		}		
	}
}
