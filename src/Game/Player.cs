/*
 * Holds the player's state on the level graph: the current node, momentum, inventory, checkpoints,
 * and the queued inputs, command and environment executors, plus the scene model that shows it.
 * SetModel attaches the model and must come before Start, because the per-frame update that Start
 * hooks reads the model's transform. SetGraph enables neighbour redirection in SetCurrentNode.
 * SetCurrentNode is the main way to move: it may swap a non-linkable target for its nearest
 * surface neighbour, sets momentum from the old node to the new one, and raises OnNodeEntered only
 * when the node changes. Stop unhooks the update and resets the per-level references and
 * collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Services;
using Fenralor.Utils.Events;
using Fenralor.Utils.Bones;
using Fenralor.Utils.Flow;

namespace Game
{
    public class Player : IScopedService, IMovable, IAnimated, IHaveBoneLookup, IService, IPuzzleObjectProperty
    {
        public enum SurfaceMode
        {
            ON_SOLID,
            ON_FLOATING,
            IN_WATER
        }

        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check. It is raised
        /// before CurrentNode changes, so handlers still see the previous node there.
        /// </summary>
        public event Action<Node> OnNodeEntered = delegate { };

        public readonly Stack<HistoryEntry> History;
        public Node CurrentNode { get; private set; }
        public List<IPuzzleInput> Inputs { get; private set; }
        public List<IEnvironmentExecutor> EnvironmentExecutors { get; private set; }
        public IPuzzleCommand Command { get; private set; }
        public PlayerStartLocation Model { get; private set; }
        public AnimatorWrapper AnimatorWrapper { get; private set; }
        public BiomechanicStateHandler StateHandler { get; private set; }
        public BoneTypeLookup BoneLookup { get; private set; }

        /// <summary>
        /// The objectives' retry handlers read this list: a non-empty list makes them restore saved
        /// progress instead of resetting to zero. Only ResetCheckpoint empties it; Stop leaves it
        /// as it is.
        /// </summary>
        public List<CheckpointData> Checkpoints { get; private set; }

        public readonly Inventory Inventory;

        public Vector3 GraphicPosition { get { return Model.transform.position; } }
        private Vector3 momentum;
        public Vector3 Momentum
        {
            get { return momentum; }
            set 
            {
                momentum = value;
                // MissionDirection is derived here on each set; assignments to the momentum field
                // itself bypass this and leave the direction as it was.
                MomentumDirection = value.SafeNormalize();
            }
        }
        public Vector3 MomentumDirection { get; private set; }
        public bool Alive { get; private set; }

        public bool HasMomentum
        {
            get
            {
                // Uses squared length to avoid a square root. A vector counts as momentum only if
                // its squared length exceeds Mathf.Epsilon.
                return Momentum.sqrMagnitude > Mathf.Epsilon;
            }
        }

        public IVehicle CurrentVehicle { get; set; }

        /// <summary>
        /// Smoothed copy of the model position that is sent to shaders each frame. It is seeded in
        /// SetModel so the first frames do not lerp from the origin.
        /// </summary>
        private Vector3 lerpPositionForPipShading;

        private PuzzleElement currentPuzzleElement;
        private LevelGraph graph;
        private PlayerGraphicsUpdater graphicsUpdater;
        private ICallbackService callbackService;
        private GlobalEvents globalEvents;

        public Player(ICallbackService callbackService, GlobalEvents globalEvents)
        {
            this.globalEvents = globalEvents;
            this.callbackService = callbackService;
            this.Inventory = new Inventory();
            Inputs = new List<IPuzzleInput>();
            EnvironmentExecutors = new List<IEnvironmentExecutor>();
            Checkpoints = new List<CheckpointData>();
            Command = null;
            History = new Stack<HistoryEntry>();
            Alive = true;
        }

        public void SetModel(PlayerStartLocation location)
        {
            Model = location;
            // The model needs an Animator, a TransformRootMotionApplier and a
            // BiomechanicStateHandler in its hierarchy. If the applier is missing, the Initialize
            // call below fails on a null reference.
            AnimatorWrapper = new AnimatorWrapper(Model.GetComponentInChildren<Animator>());
            BoneLookup = new BoneTypeLookup(Model.transform);

            var applier = Model.GetComponentInChildren<Fenralor.Utils.Animations.TransformRootMotionApplier>();
            applier.Initialize(AnimatorWrapper, Model.transform, true, true);
            StateHandler = Model.GetComponentInChildren<BiomechanicStateHandler>();

            graphicsUpdater = new PlayerGraphicsUpdater(this, location);
            lerpPositionForPipShading = Model.transform.position;
        }

        public void SetGraph(LevelGraph graph)
        {
            this.graph = graph;
        }

        public void SetAnimatedPosition(Vector3 position)
        {
            Model.transform.position = position;
        }

        public void AddCheckpoint(Node checkpoint)
        {
            Checkpoints.Add(new CheckpointData(checkpoint));
        }

        public void ResetCheckpoint()
        {
            Checkpoints.Clear();
        }

        public void Center()
        {
            // Re-applies the current node: the model snaps back to that node's surface position,
            // and momentum becomes zero unless the node is redirected to a neighbour. This
            // requires a current node.
            SetCurrentNode(CurrentNode);
        }

        public void SnapToClosestNode(LevelGraph graph)
        {
            // Unlike SetCurrentNode, this uses the graph passed in, does no neighbour redirection
            // and leaves momentum unchanged. The event fires only when the nearest surface differs
            // from the current node.
            var snap = graph.FindNearest<ISurface>(GraphicPosition);

            if(CurrentNode != snap)
            {
                OnNodeEntered(snap);
            }

            CurrentNode = snap;
            currentPuzzleElement = snap.SourceElement;
            SetAnimatedPosition(snap.SurfacePosition);
        }

        public void SetCurrentNode(Node node, bool updateMomentum = true, bool updatePosition = true)
        {
            // Example: if the node's source element is not linkable and its neighbours lie at
            // squared distances 4 and 1, the neighbour at 1 replaces node. With no stored graph or
            // no neighbours, node is used as given.
            var bestDistSqrd = float.PositiveInfinity;
            Node bestNeighbor = null;
            if (graph != null && !node.SourceElement.IsLinkable)
            {
                var neighbors = graph.GetNearby<ISurface>(node, false);
                for (int i = 0; i < neighbors.Count; i++)
                {
                    var distSqrd = Vector3.SqrMagnitude(neighbors[i].SurfacePosition - node.SurfacePosition);
                    if(distSqrd < bestDistSqrd)
                    {
                        bestDistSqrd = distSqrd;
                        bestNeighbor = neighbors[i];
                    }
                }
            }

            if(bestNeighbor != null)
            {
                Debug.LogWarning("NEAREST FOUND: " + bestNeighbor.SourceElement.name + " (" + graph.GetLinksFrom(bestNeighbor, false).Count + ")", bestNeighbor.SourceElement);
            }

            node = bestNeighbor ?? node;

            // On the first placement there is no previous node, so momentum keeps whatever value
            // it already had.
            if (CurrentNode != null)
            {
                if(updateMomentum)
                    Momentum = node.SurfacePosition - CurrentNode.SurfacePosition;
            }

            if (CurrentNode != node)
            {
                OnNodeEntered(node);
            }

            CurrentNode = node;
            currentPuzzleElement = node.SourceElement;
            if(updatePosition)
                SetAnimatedPosition(node.SurfacePosition);
        }

        /// <summary>
        /// Matches on the position stored when the checkpoint was added, using Vector3's
        /// approximate equality, not on the node reference. A different node object at the same
        /// surface position therefore still counts.
        /// </summary>
        public bool HasCheckpoint(Node checkpointNode)
        {
            foreach (var check in Checkpoints)
            {
                if (check.Position == checkpointNode.SurfacePosition)
                {
                    return true;
                }
            }
            return false;
        }

        public void Start()
        {
            // Re-arms Kill, which returns early once Alive is false.
            Alive = true;
            callbackService.UpdateEvent += Update;
        }

        public void Stop()
        {
            // Inputs are disposed here, and the list itself is cleared at the end of Stop.
            foreach (var input in Inputs)
			{
				input.Dispose();
            }

            callbackService.UpdateEvent -= Update;
            CurrentVehicle = null;
            momentum = Vector3.zero;
            // graphicsUpdater is created only in SetModel, so Stop relies on SetModel having run
            // since the last Stop.
            graphicsUpdater.Dispose();
            AnimatorWrapper = null;
            CurrentNode = null;
            StateHandler = null;
            graphicsUpdater = null;
            Model = null;
            Command = null;
            graph = null;
            currentPuzzleElement = null;
            Alive = true;
            Inventory.Clear();
            History.Clear();
            Inputs.Clear();
            EnvironmentExecutors.Clear();
        }

        public void ConsumeInput()
        {
            Inputs.Clear();
        }

        public void ConsumeCommand()
        {
            Command = null;
        }

        public void ConsumeEnvironmentExecutors()
        {
            EnvironmentExecutors.Clear();
        }

        /// <summary>
        /// A player dies once: hazards that go on touching a dead player raise no second event.
        /// </summary>
        public void Kill()
        {
            if (!Alive)
            {
                return;
            }
            Alive = false;
            globalEvents.Invoke<PlayerDiedEvent>(new PlayerDiedEvent());
        }

        /// <summary>
        /// Appends rather than replaces, so inputs accumulate until ConsumeInput or Stop clears
        /// them.
        /// </summary>
        public void SetInput(List<IPuzzleInput> inputs)
        {
            Inputs.AddRange(inputs);
        }

        /// <summary>
        /// Also appends; executors pile up until ConsumeEnvironmentExecutors or Stop clears them.
        /// </summary>
        public void SetEnvironmentExecutors(List<IEnvironmentExecutor> executors)
        {
            EnvironmentExecutors.AddRange(executors);
        }

        public void SetCommand(IPuzzleCommand command)
        {
            Command = command;
        }

        public void UpdateCurrentNodeIfNecessary(LevelGraph graph)
        {
            // Acts only when CurrentNode is missing from graph. It then picks the node of the same
            // puzzle element closest to the old position and moves there through SetCurrentNode,
            // which also updates momentum. Neighbour redirection in that call uses the graph from
            // SetGraph, not this parameter.
            if (!graph.NodeExists(CurrentNode))
            {
                float bestDist = float.PositiveInfinity;
                Node bestNode = null;
                for (int i = 0; i < graph.Nodes.Count; i++)
                {
                    var node = graph.Nodes[i];

                    if(currentPuzzleElement == node.SourceElement)
                    {
                        var diff = node.SurfacePosition - CurrentNode.SurfacePosition;
                        var dist = diff.sqrMagnitude;
                        // "Closest" isn't the best requirement to be choosing a node, but so long as our new graph is "similar" it'll be the same node
                        if(dist < bestDist)
                        {
                            bestDist = dist;
                            bestNode = node;
                        }
                    }
                }

                // When no node carries the same element, the player stays on the old node and only
                // an error is logged.
                if(bestNode == null)
                {
                    Debug.LogError("NO REPLACEMENT NODE FOR PLAYER FOUND!");
                } else
                {
                    SetCurrentNode(bestNode, true, true);
                }
            }
        }

        private void Update()
        {
            // Lerp with t = Time.deltaTime covers that fraction of the remaining gap each frame,
            // about 1/60 at 60 fps, so the shader position trails the model. Lerp clamps t above 1
            // to the target.
            lerpPositionForPipShading = Vector3.Lerp(lerpPositionForPipShading, Model.transform.position, Time.deltaTime);
            
            Shader.SetGlobalVector("_PlayerPosition", lerpPositionForPipShading);
        }

        /// <summary>
        /// Snapshot of a checkpoint node and its surface position, taken when the checkpoint is
        /// added; HasCheckpoint compares against this position.
        /// </summary>
        public class CheckpointData
        {
            public readonly Node Checkpoint;
            public readonly Vector3 Position;

            public CheckpointData(Node checkpoint)
            {
                Checkpoint = checkpoint;
                Position = checkpoint.SurfacePosition;
            }
        }

        public class HistoryEntry
        {
            public GameObject SourceElement;
            public List<string> inputs = new List<string>();
            public string command = "<waiting for input>";
        }
    }
}
