/*
 * Resolves laser effects in fixed passes on each run: the nearest blocker for each switched-on
 * laser, then destruction of destroyable nodes inside each beam, then player death, then
 * receptacle states. Every beam box comes from GetCurrentBox given the laser's blocker, so
 * blockerLookup, filled in the first pass, shapes all later passes. The laser, destroyable,
 * blocker and receptacle lists are gathered once in the constructor. Completed is set at the start
 * of every run.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Executor which handles the intersection between a laser beam
    /// </summary>
    public class LaserExecutor : IEnvironmentExecutor, IDisposable
    {
        public bool Completed { get; private set; }

        public int Priority
        {
            get
            {
                return 2000;
            }
        }

        public bool Final
        {
            get
            {
                return false;
            }
        }

        public bool Continuous
        {
            get
            {
                return true;
            }
        }

        public bool First
        {
            get
            {
                return !Final;
            }
        }

        private readonly Player player;
        private readonly LevelGraph graph;

        private List<IDeadlyLaser> lasers = new List<IDeadlyLaser>();
        private List<Node> laserDestroyables = new List<Node>();
        private List<Node> laserBlockers = new List<Node>();
        private List<Node> laserReceptacles = new List<Node>();
        private Dictionary<IDeadlyLaser, Node> blockerLookup = new Dictionary<IDeadlyLaser, Node>();

        public LaserExecutor(Player player, LevelGraph graph)
        {
            this.graph = graph;
            this.player = player;

            List<Node> laserNodes = graph.GetNodes<IDeadlyLaser>();
            laserDestroyables = graph.GetNodes<ILaserDestroyable>();
            laserBlockers = graph.GetNodes<ILaserBlocker>();
            laserReceptacles = graph.GetNodes<ILaserReceptacle>();

            for (int i = 0; i < laserNodes.Count; ++i)
            {
                IDeadlyLaser laser = laserNodes[i].SourceElement as IDeadlyLaser;
                lasers.Add(laser);
                // Each laser starts with a null blocker entry, so lookups in the passes below
                // always find a key.
                blockerLookup.Add(laser, null);
            }
        }

        public void Execute()
        {
            Completed = true;

            // for all the lasers in the scene
            // find _all_ the blockers intersecting the laser
            for (int i = 0; i < lasers.Count; ++i)
            {
                HandleBlocking(lasers[i]);
            }

            // for the intersected laser and its closest blocker
            // find all the intersecting laserDestroyables on the graph
            for (int i = 0; i < lasers.Count; ++i)
            {
                HandleObjectDestruction(lasers[i]);
            }

            // for the intersected laser and its closest blocker
            // find if the player intersects
            // signal death
            for (int i = 0; i < lasers.Count; ++i)
            {
                HandlePlayerDestruction(lasers[i]);
            }

            HandleReceptacles(lasers);
        }

        private void HandleBlocking(IDeadlyLaser laser)
        {
            if (laser.IsOn)
            {
                // Reset on each run, so a blocker that has moved away no longer cuts the beam.
                blockerLookup[laser] = null;
                for (int j = 0; j < laserBlockers.Count; ++j)
                {
                    ILaserBlocker blocker = laserBlockers[j].SourceElement as ILaserBlocker;
                    // Blockers with UseNormal set must face the beam within about 25.8 degrees
                    // (|dot| > 0.9), in either direction. Others block at any orientation.
                    if(blocker.UseNormal == false || Mathf.Abs(Vector3.Dot(blocker.Normal, laser.Direction)) > 0.9f)
                    {
                        // block val is where we theoretically should block
                        if (laser.GetCurrentBox(blockerLookup[laser]).Contains(laserBlockers[j].Position))
                        {
                            //pick the best blocker while considering the laser's point of origin
                            if (blockerLookup[laser] != null)
                            {
                                // Distances are compared horizontally from the laser source.
                                // Example: with the current blocker 4 away and a candidate 2 away,
                                // 16 > 4, so the candidate replaces it. Ties keep the earlier one.
                                Vector3 blockDistance = blockerLookup[laser].Position.xoz() - laser.SourcePoint.xoz();
                                if (blockDistance.sqrMagnitude <= (laserBlockers[j].Position.xoz() - laser.SourcePoint.xoz()).sqrMagnitude)
                                {
                                    continue;
                                }
                            }

                            blockerLookup[laser] = laserBlockers[j];
                        }
                    }
                }
            }
        }


        private void HandleObjectDestruction(IDeadlyLaser laser)
        {
            // for all the objet is intersected by the laser destroy it
            // break at the first blocker
            if (laser.IsOn)
            {
                for (int j = 0; j < laserDestroyables.Count; ++j)
                {
                    // The blocking node itself is destroyed if it is destroyable, even when the
                    // box ends before it. The laser's node is passed to Break.
                    if ((blockerLookup[laser] == laserDestroyables[j]) || laser.GetCurrentBox(blockerLookup[laser]).Contains(laserDestroyables[j].Position))
                    {
                        ILaserDestroyable destroyed = laserDestroyables[j].SourceElement as ILaserDestroyable;
                        destroyed.Break(graph.GetNode(laser as PuzzleElement));
                    }
                }
            }
        }

        private void HandlePlayerDestruction(IDeadlyLaser laser)
        {
            if (laser.IsOn)
            {
                // Tests the player's graphic position, so a player moving through the beam is
                // caught mid-animation.
                if (laser.GetCurrentBox(blockerLookup[laser]).Contains(player.GraphicPosition))
                {
                    KillPlayer();
                }
            }
        }

        private void HandleReceptacles(List<IDeadlyLaser> lasers)
        {
            for (int j = 0; j < laserReceptacles.Count; ++j)
            {
                bool receptacleIntercepted = false;

                for(int i = 0; i < lasers.Count; ++i)
                {
                    IDeadlyLaser laser = lasers[i];

                    // Any one laser that is on is enough. Lasers that are off are skipped.
                    if (laser.IsOn && ((blockerLookup[laser] == laserReceptacles[j]) || laser.GetCurrentBox(blockerLookup[laser]).Contains(laserReceptacles[j].Position)))
                    {
                        receptacleIntercepted = true;
                    }
                }

                ILaserReceptacle receptacle = laserReceptacles[j].SourceElement as ILaserReceptacle;
                receptacle.IsOn = receptacleIntercepted;
            }
        }

        public void Dispose()
        {
        }

        private void KillPlayer()
        {
            // The player is killed before the laser kill animation plays; the animation callback
            // does nothing.
            var animator = new KillAnimator(player, KillAnimator.KillType.Laser);
            player.Kill();
            animator.Animate(() =>
            {
            });
        }
    }
}
