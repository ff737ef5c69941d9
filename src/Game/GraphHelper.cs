using UnityEngine;

namespace Game
{
	/// <summary>
	/// Helper to manage different game (a.k.a puzzle) creation.
	/// </summary>
	public static class GraphHelper
	{
		#region Nodes

		/// <summary>
		/// Creates a set of puzzle nodes given named puzzle elements. This function will filter coinciding nodes so we
		/// end with one node per position.
		/// </summary>
		/// <returns></returns>
		public static System.Collections.Generic.List<Node> CreateNodes(PuzzleElement[] puzzleElements)
		{
			System.Collections.Generic.List<Node> nodes = new System.Collections.Generic.List<Node>();
			
			for (int i = 0; i < puzzleElements.Length; ++i)
			{
				PuzzleElement element = puzzleElements[i];

				if (element is MultiNodePuzzleElement)
				{
					// do not create nodes for multi-node elements, we'll create later
					continue;
				}

				nodes.Add(new Node(element));
			}

			FilterCoinciding(nodes);

			return nodes;
		}

		#endregion // Nodes

		#region Links
		#region Link Creation

		/// <summary>
		/// Creates a set of puzzle links given a set of puzzle nodes.
		/// </summary>
		public static System.Collections.Generic.List<Link> CreateLinksExcludingBlockedLinks(System.Collections.Generic.List<Node> nodes)
		{
			System.Collections.Generic.List<Node> blockingNodes = new System.Collections.Generic.List<Node>();

			int nodesCount = nodes.Count;

			// Gather blocking nodes.
			for (int i = 0; i < nodesCount; ++i)
			{
				Node node = nodes[i];
				if (node.SourceElement.IsBlocking)
				{
					blockingNodes.Add(node);
				}
			}

			// render link on each node pair
			System.Collections.Generic.List<Link> links = new System.Collections.Generic.List<Link>();
			for (int i = 0; i < nodesCount; ++i)
			{
				for (int j = i + 1; j < nodesCount; ++j)
				{
					Node nodeI = nodes[i];
					Node nodeJ = nodes[j];

					// Only create links where both puzzle elements are linkable.
					if (nodeI.SourceElement.IsLinkable && nodeJ.SourceElement.IsLinkable)
					{
						Vector3 positionI = nodeI.SurfacePosition;
						Vector3 positionJ = nodeJ.SurfacePosition;
						// Pairs closer than 0.1 on the x/z plane are stacked vertically, so no
						// link is made between them; a tower of pieces never links to itself.
						if ((positionI.xoz() - positionJ.xoz()).sqrMagnitude > 0.1f * 0.1f)
						{
							Vector3 delta = nodeI.SurfacePosition - nodeJ.SurfacePosition;
							// Only horizontal neighbours within 1.1 on x/z are linked, which
							// admits unit steps (1.0) but not diagonals (about 1.41) or two-cell
							// jumps.
							if (delta.xoz().sqrMagnitude < 1.1f * 1.1f)
							{
								// Test if the node is blocked.
								bool isBlocked = false;
								Bounds linkBounds = Link.CreateTallBounds(nodeI, nodeJ);
								for (int b = 0; b < blockingNodes.Count; ++b)
								{
									Node node = blockingNodes[b];
									Vector3 pos = node.SurfacePosition;
									// The bounds are tall, so a blocker anywhere in the column
									// above the pair is a candidate; the height tests below decide
									// whether it really blocks.
									if (node != nodeI && node != nodeJ && linkBounds.Contains(pos))
									{
										Vector3 floor = positionJ;
										if (positionI.y > positionJ.y)
										{
											floor = positionI;
										}
										// Link blocked check
										if (floor.y + 0.1f < pos.y && floor.y + 1.1f > pos.y)
										{
											isBlocked = true;
											break; // There's nothing we can do, we can escape from the loop.
										}
										// They form a tower
										if ((positionI.xoz() - pos.xoz()).sqrMagnitude < 0.1f * 0.1f)
										{
											if (pos.y > positionI.y + 0.1f)
											{
												isBlocked = true;
												break; // Vertical blocking tower, this is, _I'm blocking a cell's access.
											}
										}
										// They form a tower
										if ((positionJ.xoz() - pos.xoz()).sqrMagnitude < 0.1f * 0.1f)
										{
											if (pos.y > positionJ.y + 0.1f)
											{
												isBlocked = true;
												break; // Vertical blocking tower, this is, _I'm blocking a cell's access.
											}
										}
									}
								}

								if (isBlocked)
								{
									continue; // Discard blocked links.
								}

								// Link direction.
								float deltaY = delta.y;
								Link.Direction direction = Link.Direction.Bidirectional;
								if (Mathf.Abs(deltaY) > 0.6f)
								{
									if (!(nodeI.SourceElement is Stairs) ||
										!(nodeJ.SourceElement is Stairs))
									{
										if(deltaY > 0.0f) // Node J is higher
										{
											direction = Link.Direction.AtoB;
										}
										else
										{
											direction = Link.Direction.BtoA;
										}
									}
								}

								// This second pass runs after the direction is known, because a
								// blocker above the lower end can only cut one direction: it
								// narrows a bidirectional link and drops a one-way link that
								// points the other way.
								for (int n = 0; n < blockingNodes.Count; ++n)
								{
									Node node = blockingNodes[n];
									Vector3 pos = node.SurfacePosition;
									if (node != nodeI && node != nodeJ && linkBounds.Contains(pos))
									{
										// Here floorNode is the lower end (nodeI when the heights
										// are equal), unlike the first pass, which measured from
										// the higher end.
										Node floorNode = nodeI;
										if (positionI.y > positionJ.y)
										{
											floorNode = nodeJ;
										}
										Vector3 floor = floorNode.SurfacePosition;
										if (floor.y + 0.1f < pos.y && floor.y + 1.1f > pos.y)
										{
											if (floorNode == nodeI)
											{
												if (direction == Link.Direction.Bidirectional)
												{
													// a stair facing towards the player should be accessible, but not the one opposite. This makes sense with stair-stair based gameplay.
													direction = Link.Direction.BtoA;
												}
												else
												{
													if (direction != Link.Direction.BtoA)
													{
														isBlocked = true;
														break;
													}
												}
											}
											else
											{
												if (direction == Link.Direction.Bidirectional)
												{
													direction = Link.Direction.AtoB;
												}
												else
												{
													if (direction != Link.Direction.AtoB)
													{
														isBlocked = true;
														break;
													}
												}
											}
										}
									}
								}
								if (!isBlocked)
								{
									// The stored bounds are the same tall bounds used for the
									// blocking tests, so later calls to TestIfBlocked(Link, ...)
									// check the same volume.
									links.Add(new Link(linkBounds, nodeI, nodeJ, direction));
								}
							}
						}
					}
				}
			}
			return links;
		}

		/// <summary>
		/// Returns true on the first blocker found; an empty list never blocks. Nodes equal to
		/// ignore are skipped.
		/// </summary>
		public static bool TestIfLinkIsBlocked(Bounds bounds, Node nodeA, Node nodeB, System.Collections.Generic.List<Node> nodes, Node ignore = null)
		{
			for(int i = 0; i < nodes.Count; ++i)
			{
				if(TestIfBlocked(bounds, nodeA, nodeB, nodes[i], ignore))
				{
					return true;
				}
			}

			return false;
		}

		public static bool TestIfLinkIsBlocked(Bounds bounds, Node nodeA, Node nodeB, System.Collections.Generic.List<Node> nodes, System.Collections.Generic.List<Node> ignore)
		{
			for(int i = 0; i < nodes.Count; ++i)
			{
				if(TestIfBlocked(bounds, nodeA, nodeB, nodes[i], ignore))
				{
					return true;
				}
			}

			return false;
		}

		public static bool TestIfBlocked(Link link, Node nodeToTest, System.Collections.Generic.List<Node> ignore)
		{
			return TestIfBlocked(link.Bounds, link.NodeA, link.NodeB, nodeToTest, ignore);
		}

		public static bool TestIfBlocked(Node nodeA, Node nodeB, Node nodeToTest, System.Collections.Generic.List<Node> ignore)
		{
			Bounds linkBounds = Link.CreateTallBounds(nodeA, nodeB);
			return TestIfBlocked(linkBounds, nodeA, nodeB, nodeToTest, ignore);
		}
		
		/// <summary>
		/// Ends of the link, the ignored node and non-blocking nodes are skipped before the bounds
		/// test, so a node never blocks its own link.
		/// </summary>
		private static bool TestIfBlocked(Bounds linkBounds, Node nodeA, Node nodeB, Node nodeToTest, Node ignore = null)
		{
			if (nodeToTest != nodeA && nodeToTest != nodeB && nodeToTest != ignore && nodeToTest.SourceElement.IsBlocking && linkBounds.Contains(nodeToTest.SurfacePosition))
			{
				if(TestIfBlocked(nodeA, nodeB, nodeToTest))
				{
					return true;
				}
			}
			return false;
		}
		
		private static bool TestIfBlocked(Bounds linkBounds, Node nodeA, Node nodeB, Node nodeToTest, System.Collections.Generic.List<Node> ignore)
		{
			if (nodeToTest != nodeA && nodeToTest != nodeB && nodeToTest.SourceElement.IsBlocking && !ignore.Contains(nodeToTest) && linkBounds.Contains(nodeToTest.SurfacePosition))
			{
				if(TestIfBlocked(nodeA, nodeB, nodeToTest))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Repeats the height and tower rules used in CreateLinksExcludingBlockedLinks; the two
		/// must change together or rebuilt links will disagree with tested ones.
		/// </summary>
		private static bool TestIfBlocked(Node nodeA, Node nodeB, Node nodeToTest)
		{
			Vector3 A = nodeA.SurfacePosition;
			Vector3 B = nodeB.SurfacePosition;
			Vector3 C = nodeToTest.SurfacePosition;
			
			Vector3 floor = B;
			
			if (A.y > B.y)
			{
				floor = A;
			}
			
			if (floor.y + 0.1f < C.y && floor.y + 1.1f > C.y)
			{
				return true;
			}
			
			// They form a tower
			Vector3 CXOZ = C.xoz();
			if ((A.xoz() - CXOZ).sqrMagnitude < 0.1f * 0.1f)
			{
				if (C.y > A.y + 0.1f)
				{
					return true; // Vertical blocking tower, this is, _I'm blocking a cell's access.
				}
			}
			
			// They form a tower
			if ((B.xoz() - CXOZ).sqrMagnitude < 0.1f * 0.1f)
			{
				if (C.y > B.y + 0.1f)
				{
					return true; // Vertical blocking tower, this is, _I'm blocking a cell's access.
				}
			}

			return false; 
		}

		/// <summary>
		/// Tests what direction is being blocked. If none, then the direction will be bidirectional.
		/// </summary>
		public static Link.Direction TestDirection(Link link, Node nodeToTest)
		{
			Vector3 C = nodeToTest.SurfacePosition;
			if(nodeToTest != link.NodeA && nodeToTest != link.NodeB && nodeToTest.SourceElement.IsBlocking)
			{
				if (link.Bounds.Contains(C))
				{
					Node floorNode = link.NodeA;
					if (link.NodeA.SurfacePosition.y > link.NodeB.SurfacePosition.y)
					{
						floorNode = link.NodeB;
					}
					
					Vector3 floor = floorNode.SurfacePosition;
					if (floor.y + 0.1f < C.y && floor.y + 1.1f > C.y)
					{
						if (floorNode == link.NodeA)
						{
							// Returns BtoA when A is lower or the two ends are level, because the
							// floor defaults to NodeA.
							return Link.Direction.BtoA; // If node is lowest, then it's accessible for B, but not A.
						}
						else
						{
							return Link.Direction.AtoB;
						}
					}
				}
			}

			return Link.Direction.Bidirectional;
		}

		#endregion // Link Creation
		#endregion // Links

		#region Multinode
		
		/// <summary>
		/// Tests if there's already a node too close to this position.
		/// </summary>
		private static bool MultiNodeHasOverlap(Node node, System.Collections.Generic.List<Node> nodes)
		{
			// Assumes node comes from a MultiNodePuzzleElement; any other source makes multi null
			// and throws.
			MultiNodePuzzleElement multi = node.SourceElement as MultiNodePuzzleElement;
			
			if(multi.NeedsOverlapTest == false)
			{
				return false;
			}
			for(int i = 0; i < nodes.Count; ++i)
			{
				Node n = nodes[i];
				if(n.SourceElement is MultiNodePuzzleElement && n.SourceElement.GetType() == node.SourceElement.GetType())
				{
					float sqrDist = (node.SurfacePosition - n.SurfacePosition).sqrMagnitude;
					// 0.08 is a squared distance, so nodes closer than about 0.28 in 3D count as
					// overlapping.
					if(sqrDist < 0.08f)
					{
						return true;
					}
				}
				else
				{
					ISurface cover = n.SourceElement as ISurface;
					// Grid points are kept out of cells that already hold a walkable surface of
					// another type, and out of cells held by the same multi-node type.
					if(node != n && cover != null && cover.IsWalkable)
					{
						float sqrDist = (node.SurfacePosition - n.SurfacePosition).sqrMagnitude;
						if(sqrDist < 0.08f)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public static void UpdateNodesForMultiNode(System.Collections.Generic.List<MultiNodePuzzleElement> multiNodeElements, System.Collections.Generic.List<Node> nodes)
		{
			System.Collections.Generic.List<Node> newNodes = new System.Collections.Generic.List<Node>();
			
			System.Collections.Generic.List<Node> nodesToRemove = new System.Collections.Generic.List<Node>();
			
			for(int i = 0; i < nodes.Count; ++i)
			{
				// Only dirty multi-node points are rebuilt; clean ones stay in nodes, and the
				// overlap test then stops duplicates from being created over them.
				if(nodes[i].Dirty && nodes[i].SourceElement is MultiNodePuzzleElement)
				{
					nodesToRemove.Add(nodes[i]);
				}
			}
			for(int i = 0; i < nodesToRemove.Count; ++i)
			{
				nodes.Remove(nodesToRemove[i]); // We remove, we will recreate this node.
			}
			
			// Check for new blockers on this updated state
			for(int i = 0; i < multiNodeElements.Count; ++i)
			{
				// New points are tested against nodes but not against each other, so two elements
				// in this call can both add a point at the same place.
				CreateMultiNodes(multiNodeElements[i], nodes, newNodes);
			}
			// New points are gathered apart and appended at the end so the overlap tests in this
			// pass only see the earlier graph.
			nodes.AddRange(newNodes);
		}
		
		public static void AddNodesForMultiNode(MultiNodePuzzleElement multiNodeElement, System.Collections.Generic.List<Node> nodes)
		{
			System.Collections.Generic.List<Node> newNodes = new System.Collections.Generic.List<Node>();
			
			CreateMultiNodes(multiNodeElement, nodes, newNodes);

			nodes.AddRange(newNodes);
		}
		
		public static void AddNodesForMultiNodes(System.Collections.Generic.List<MultiNodePuzzleElement> multiNodeElements, System.Collections.Generic.List<Node> nodes)
		{
			System.Collections.Generic.List<Node> newNodes = new System.Collections.Generic.List<Node>();
			
			for(int i = 0; i < multiNodeElements.Count; ++i)
			{
				CreateMultiNodes(multiNodeElements[i], nodes, newNodes);
			}
			nodes.AddRange(newNodes);
		}

		
		/// <summary>
		/// Method to create nodes into the graph. This will avoid creating nodes over other node's positions, however nodes 
		/// will be created above or below other nodes if needed.
		/// </summary>
		private static void CreateMultiNodes(MultiNodePuzzleElement multiNode, System.Collections.Generic.List<Node> nodes, System.Collections.Generic.List<Node> newNodes)
		{
			// First we generate a 2D grid of unit cell centres over the bounding box on the x and z axis.
			Bounds bounds = multiNode.BoundingBox;
			// The grid holds unit-cell centres: a box from x 0 to 3 gives x = 0.5, 1.5, 2.5. A box
			// narrower than 0.5 on an axis gives no points.
			for(float x = multiNode.BoundingBox.min.x + 0.5f; x < multiNode.BoundingBox.max.x; ++x)
			{
				for(float z = multiNode.BoundingBox.min.z + 0.5f; z < multiNode.BoundingBox.max.z; ++z)
				{
					// Grid points sit on the bottom face of the box, not at its centre height.
					Vector3 gridPosition = new Vector3(x, bounds.min.y, z);
					Node node = new Node(gridPosition, multiNode);
					if(MultiNodeHasOverlap(node, nodes) == false)
					{
						newNodes.Add(node);
					}
				}
			}

			for(int i = 0; i < nodes.Count; ++i)
			{
				Node n = nodes[i];
				IFloatable floatable = n.SourceElement as IFloatable;
				if(floatable != null)
				{
					// Goes backwards so RemoveAt does not skip the next entry.
					for(int j = newNodes.Count - 1; j >= 0; --j) // Floatable prevails over swimmable
					{
						if(newNodes[j].SourceElement is ISwimmable)
						{
							// Uses Position rather than SurfacePosition for the new point, and
							// compares on x/z only, so a swimmable point is removed under a
							// floatable at any height.
							if((newNodes[j].Position - n.SurfacePosition).xoz().sqrMagnitude < 0.1f * 0.1f)
							{
								newNodes.RemoveAt(j);
							}
						}
					}
				}
			}
		}

		#endregion // Multinode

		#region Utils

		/// <summary>
		/// Filters a set of nodes eliminating the overlapping ones.
		/// </summary>
		private static void FilterCoinciding(System.Collections.Generic.List<Node> nodes)
		{
			System.Collections.Generic.List<Node> toRemove = new System.Collections.Generic.List<Node>();
			for (int i = 0; i < nodes.Count; ++i)
			{
				Node nodeI = nodes[i];
				// Is the node on a coinciding position? discard
				for (int j = i + 1; j < nodes.Count; ++j)
				{
					Node nodeJ = nodes[j];

					// The threshold is squared: 0.1 * 0.1 * 2 means points within about 0.14 count
					// as coinciding.
					if((nodeI.SourceElement.IsLinkable && nodeJ.SourceElement.IsLinkable) && Vector3.SqrMagnitude(nodeI.SurfacePosition - nodeJ.SurfacePosition) < 0.1f * 0.1f * 2f)
					{
						// If either side has a negative priority, the pair is left alone and both
						// nodes stay.
						if(nodeI.SourceElement.Priority < 0 || nodeJ.SourceElement.Priority < 0)
						{
							continue; // Don't mess around with negative priorities, stick with what you have to do.
						}
						if(nodeI.SourceElement.Priority > nodeJ.SourceElement.Priority)
						{
							toRemove.Add(nodeJ);
						}
						else
						{
							// On equal priority the earlier node (nodeI) is dropped. A node can be
							// added to toRemove more than once; later Remove calls then find
							// nothing.
							toRemove.Add(nodeI);
						}
					}
				}
			}

			for(int i = 0; i < toRemove.Count; ++i)
			{
				nodes.Remove(toRemove[i]);
			}
		}

		public static System.Collections.Generic.List<Vector3> checks = new System.Collections.Generic.List<Vector3> ();
		public static System.Collections.Generic.List<Vector3> fails = new System.Collections.Generic.List<Vector3> ();

		/// <summary>
		/// Searches for the node closest to the specified position.
		/// </summary>
		/// <returns>The node.</returns>
		/// <param name="position">Position.</param>
		public static Node FindClosestNode(Vector3 position, LevelGraph graph, params Node[] ignore)
		{
			Node nodeClosest = null;
			float shortestSqrMagnitude = float.PositiveInfinity;

			for (int i = 0; i < graph.Nodes.Count; ++i)
			{
				// Start locations are never returned, even when they are closest.
				if(graph.Nodes[i].SourceElement is PlayerStartLocation)
				{
					continue;
				}
				// ignore.IndexOf is an extension on the params array; a node listed in ignore is
				// never returned. With no linkable candidates the result is null.
				if(ignore.IndexOf(graph.Nodes[i]) < 0 && graph.Nodes[i].SourceElement.IsLinkable)
				{
					float sqrMagnitude = (graph.Nodes[i].SurfacePosition - position).sqrMagnitude;
					
					if(sqrMagnitude < shortestSqrMagnitude)
					{
						shortestSqrMagnitude = sqrMagnitude;
						nodeClosest = graph.Nodes[i];                        
					}
				}
			}
			

			return nodeClosest;
		}

		/// <summary>
		/// Gets the node that is the highest in altitude from all the given nodes.
		/// </summary>
		/// <returns>The highest node.</returns>
		/// <param name="nodes">Nodes.</param>
		public static Node GetHighestNode(System.Collections.Generic.List<Node> nodes)
		{
			float value = float.NegativeInfinity;
			Node highestNode = null;
			for(int i = 0; i < nodes.Count; ++i)
			{
				// The strict comparison keeps the first node on a tie; an empty list returns null.
				if(nodes[i].SurfacePosition.y > value)
				{
					value = nodes[i].SurfacePosition.y;
					highestNode = nodes[i];
				}
			}
			return highestNode;
		}
		
		#endregion // Utils
	}
}
