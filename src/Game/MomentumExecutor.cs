/*
 * Clears momentum: each execution sets the momentum of every IMovable node's element, and of the
 * player, to zero. It always reports itself completed and final, and its priority of 90000 is the
 * largest value among the executors here.
 */
using System;
using UnityEngine;

namespace Game
{
    public class MomentumExecutor : IEnvironmentExecutor, IDisposable
    {
        public bool Completed { get { return true; } }
        public int Priority { get { return 90000; } }
        public bool Continuous { get { return false; } }
        public bool Final { get { return true; } }
        public bool First => !Final;

        private readonly LevelGraph graph;
        private readonly Player player;

        public MomentumExecutor(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
        }

        public void Execute()
        {
            // The movable list is fetched on each run, so newly added movables are included.
            var movables = graph.GetNodes<IMovable>();
            for (int i = 0; i < movables.Count; ++i)
            {
                var movable = (movables[i].SourceElement as IMovable);
                movable.Momentum = Vector3.zero;
            }
            player.Momentum = Vector3.zero;
        }

        public void Dispose()
        {
        }
    }
}
