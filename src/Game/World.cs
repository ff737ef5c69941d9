using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils.Actors;

namespace Game
{
	/// <summary>
	/// A graph of puzzle nodes that define the character's valid moves. The world is regenerated
	/// when moving to new levels. Most Behaviours can only exist within a single world.
	/// </summary>
	public class World : Fenralor.Utils.Flow.IScopedService
	{
		public LevelGraph Graph { get; private set; }
		public Player Player { get; private set; }

		private TypeCreator<IInitializer> creator;

		/// <summary>
		/// The initializer creator is built once and reused on every graph change.
		/// </summary>
		public World(Player player)
		{
			creator = new TypeCreator<IInitializer>();
			Player = player;
		}
				
		/// <summary>
		/// Sets the graph and also sets the graph on all the player behaviours.
		/// </summary>
		/// <param name="graph">The new graph of this world</param>
		public void SetGraph(LevelGraph graph)
		{
			// The graph is given to the player before the initializers are created, so they see
			// the new graph through both arguments.
			Graph = graph;
			Player.SetGraph(Graph);
			List<IInitializer> initializers = creator.CreateAll(Player, Graph);

			for (int i = 0; i < initializers.Count; i++)
			{
				initializers[i].Initialize();
			}
		}

		public void Start()
		{
		}

		public void Stop()
		{
			// Stop disposes the graph and clears it; calling Stop twice would dereference null.
			Graph.Dispose();
			Graph = null;
		}
	}
}
