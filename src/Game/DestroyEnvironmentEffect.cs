/*
 * Removes a set of scene objects from the level graph and from the scene once the sequence time
 * reaches the delay, at most once per Start. For each object whose children hold a PuzzleElement,
 * blocking is switched off, the surrounding nodes are marked dirty, the node is removed and the
 * object is destroyed. If any object was removed, links are recomputed and input is validated
 * afterwards. SwitchToEndState and Dispose run the same removal if it has not happened yet.
 */
using Fenralor.Utils;
using Fenralor.Utils.Services;
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class DestroyEnvironmentEffect : IEnvironmentEffectElement, IDisposable
    {
        [SerializeField] private float delay;
        [SerializeField] private GameObject[] objectsToDestroy;
        private LevelGraph graph;
        private bool destroyed;
        private World world;

        public float Delay
        {
            get
            {
                return delay;
            }
        }

        public float Duration
        {
            get
            {
                // A zero duration means this effect does not lengthen the sequence.
                return 0;
            }
        }

        public void Start()
        {
            graph = GlobalServiceLocator.Instance.Get<World>().Graph;
            destroyed = false;
        }

        public void SwitchToEndState(Transform effectHolder)
        {
            // The graph is fetched here as well because the end state can be reached without Start
            // having run.
            graph = GlobalServiceLocator.Instance.Get<World>().Graph;
            if (!destroyed)
            {
                Destroy();
            }
        }

        public void Update(Transform effectHolder, float time)
        {
            if (!destroyed && time >= delay)
            {
                Destroy();
            }
        }

        private void Destroy()
        {
            var changedGraph = false;

            for (int i = 0; i < objectsToDestroy.Length; i++)
            {
                var element = objectsToDestroy[i].GetComponentInChildren<PuzzleElement>();
                // Objects without a PuzzleElement are left in place and do not count as a graph
                // change.
                if (element != null)
                {
                    var blockable = element as IPlayerBlockable;
                    if (blockable != null)
                    {
                        blockable.SetBlocking(false);
                    }

                    // Neighbours are marked dirty before RemoveNode, while GetNode can still find
                    // the element's node.
                    graph.MarkSurroundingDirty(new Node[] { graph.GetNode(element) });
                    graph.RemoveNode(element);
                    UnityEngine.Object.Destroy(objectsToDestroy[i]);
                    changedGraph = true;
                }
            }

            // Links are recomputed once after the loop rather than once per object.
            if (changedGraph)
            {
                graph.RecomputeLinks();
                GlobalServiceLocator.Instance.Get<ValidateInputService>().ValidateInput();
            }

            destroyed = true;
        }

        public void Dispose()
        {
            if (!destroyed)
            {
                Destroy();
            }
        }
    }
}
