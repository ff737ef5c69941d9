/*
 * Kills the player when their graphic position lies inside any death box's bounding box. The boxes
 * are collected once at construction, with duplicate elements dropped. Execute marks itself
 * complete on every call and kills at most once per call.
 */
using System.Collections.Generic;

namespace Game
{
    public class DeathBoxExecutor : IEnvironmentExecutor
    {
        private readonly Player                 player;
        private readonly List<IDeathBox> deathBoxes;

        public DeathBoxExecutor (Player player, LevelGraph graph)
        {
            this.player = player;
            deathBoxes = new List<IDeathBox> ();

            List<Node> nodes = graph.GetNodes<IDeathBox>();

            for (int i = 0; i < nodes.Count; i ++)
            {
                // The Contains check keeps an element reported by several nodes only once.
                if (nodes[i].SourceElement as IDeathBox is { } deathBox && !deathBoxes.Contains(deathBox))
                {
                    deathBoxes.Add(deathBox);
                }
            }
        }

        public bool Completed { get; private set; }
        public int Priority   => -1000;
        public bool Final     => false;
        public bool Continuous=> true;
        public bool First     => !Final;

        public void Execute ()
        {
            // Set before the check, so a kill does not change the completion state.
            Completed = true;
            foreach (IDeathBox deathBox in deathBoxes)
            {
                if (deathBox.BoundingBox.Contains (player.GraphicPosition))
                {
                    player.Kill ();
                    break;
                }
            }
        }

        public void Dispose ()
        {

        }
    }
}
