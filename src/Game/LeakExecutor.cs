/*
 * Moves water between leakable basins through open leaks that lie below a source's water line. For
 * each leakable, leaks within 0.1 of its current box are collected. An open leak under the water
 * line starts a LeakAnimator toward the nearest other leakable hit by a horizontal ray through the
 * leak. A closed leak under the water line is flagged as a potential leak instead. A finished
 * animator marks both basins' nodes, and the nodes stacked on them, dirty, disposes itself, and
 * sets Completed once no animators remain. If none were started, Completed is set at the end of
 * Execute.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    public class LeakExecutor : IEnvironmentExecutor, IDisposable
    {
        public bool Completed { get; private set; }
        public bool Continuous => false;
        public int Priority => -100;
        public bool Final => false;
        public bool First => !Final;

        private readonly List<Node> leaks;
        private readonly List<ILeakable> leakables = new List<ILeakable>();
        /// <summary>
        /// Scratch list overwritten by FindLeakFor for each leakable in turn.
        /// </summary>
        private readonly List<Node> currentLeaks = new List<Node>();
        private readonly List<ILeak> potentialLeakCache = new List<ILeak>();
        private readonly LevelGraph graph;
        private readonly List<IAnimator> animators = new List<IAnimator>();

        public LeakExecutor(Player player, LevelGraph graph)
        {
            this.graph = graph;
            leakables = graph.GetUniqueMultiNode<ILeakable>();
            leaks = graph.GetNodes<ILeak>();
            potentialLeakCache = new List<ILeak>();
        }

        public void Execute()
        {
            ILeakable destination = null;
            potentialLeakCache.Clear();
            for (int i = 0; i < leakables.Count; ++i)
            {
                var source = leakables[i];
                FindLeakFor(source, leaks);

                for(int j = 0; j < currentLeaks.Count; ++j)
                {
                    ILeak leak = (currentLeaks[j].SourceElement as ILeak);

                    // Example: surface height 2.0 and leak point y 1.5 give 0.5, so water flows
                    // when the leak is open.
                    float levelDifference = WaterLevelDifferenceWithLeak(source, leak);

                    if(leak.IsLeaking && levelDifference > 0f)
                    {
                        Vector3 leakDir;
                        // The destination can be null when no other leakable lies in the leak
                        // direction; it is passed on unchanged.
                        destination = TargetLeakable(source, leak, out leakDir);
                        // A per-iteration copy for the callback. destination is declared outside
                        // the loop and is reassigned by later leaks.
                        ILeakable leakTarget = destination;

                        LeakAnimator animator = new LeakAnimator(source, destination, leak, levelDifference, leakDir);
                        animators.Add(animator);
                        animator.Animate(() =>
                        {
                            var basinNodes = graph.GetNodesForMultiNode(source as MultiNodePuzzleElement, leakTarget as MultiNodePuzzleElement);
                            for (int k = 0; k < basinNodes.Count; ++k)
                            {
                                basinNodes[k].Dirty = true;
                                var stackedNodes = graph.NodesVertical<IPuzzleObjectProperty>(basinNodes[k]);
                                for (int w = 0; w < stackedNodes.Count; ++w)
                                {
                                    stackedNodes[w].Dirty = true;
                                }
                            }
                            animators.Remove(animator);
                            animator.Dispose();
                            // Uses |= so that, once set, Completed stays true.
                            Completed |= animators.Count == 0;
                        });
                    }
                    else if(levelDifference > 0f)
                    {
                        potentialLeakCache.Add(leak);
                    }
                }
            }

            for(int i = 0; i < leaks.Count; ++i)
            {
                ILeak leak = (leaks[i].SourceElement as ILeak);
                if (leak != null)
                {
                    // Every leak's potential flag is recomputed on each run from this run's cache.
                    leak.IsPotentialLeak = potentialLeakCache.Contains(leak);
                }
            }

            Completed |= animators.Count == 0;
            
        }

        public void Dispose()
        {
            // Disposes animators still running when the executor is discarded.
            for (int i = 0; i < animators.Count; ++i)
            {
                animators[i].Dispose();
            }
        }

        private static float WaterLevelDifferenceWithLeak(ILeakable source, ILeak leak)
        {
            return source.SurfaceHeight - leak.LeakPoint.y;
        }

        private ILeakable TargetLeakable(ILeakable source, ILeak leak, out Vector3 leakDir)
        {
            // The leak normal is flattened and flipped to point away from the source's centre.
            // Example: normal (1,0,0) with the leak at x = -1 from the centre gives a negative
            // dot, so the direction becomes (-1,0,0).
            leakDir = leak.Normal.xoz();
            Vector3 leakPoint = leak.LeakPoint;
            Vector3 centerToLeak;
            Bounds box = source.CurrentBox;
            Vector3 delta = leakPoint - box.center;
            delta = delta.xoz();
            centerToLeak = delta.normalized;
            float side = Mathf.Sign(Vector3.Dot(leakDir, centerToLeak));
            leakDir *= side;

            float minT = float.PositiveInfinity;
            ILeakable target = null;
            for (int i = 0; i < leakables.Count; ++i)
            {
                ILeakable leakable = leakables[i];

                // don't intersect yourself 
                if (leakable != source)
                {
                    Bounds boundingBox = leakable.BoundingBox;
                    // The ray starts 0.5 behind the leak, at the candidate box's mid-height, so it
                    // stays horizontal and passes through that basin.
                    Vector3 checkOrigin = leak.LeakPoint - leakDir.normalized * 0.5f;
                    checkOrigin.y = boundingBox.center.y;

                    Ray check = new Ray(checkOrigin, leakDir);
                    float t;
                    if (boundingBox.IntersectRay(check, out t))
                    {
                        // Keeps the closest hit along the ray. Returns null when nothing is hit.
                        if (t < minT)
                        {
                            minT = t;
                            target = leakable;
                        }
                    }
                }
            }

            return target;
        }

        private void FindLeakFor(ILeakable leakable, List<Node> leaks)
        {
            Bounds bounds = leakable.CurrentBox;
            currentLeaks.Clear();
            for (int i = 0; i < leaks.Count; ++i)
            {
                // Squared distance to the box, which is zero inside it. The threshold 0.01 means
                // within 0.1 units.
                float dist = bounds.SqrDistance(leaks[i].SurfacePosition);
                if (dist < 0.1f * 0.1f)
                {
                    currentLeaks.Add(leaks[i]);
                }
            }
        }
    }
}
