/*
 * A multi-node vehicle that acts as a walkable, highlightable moving platform driven by animation.
 * Awake attaches a state handler and a root-motion applier to the child Animator, and collects the
 * entrances and puzzle elements found in its hierarchy at that moment. SetCurrentNode moves its
 * base onto a node's surface, and UpdateBounds refreshes the cached bounds from the bounds
 * collider.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;

namespace Game
{
	public class Bus : MultiNodePuzzleElement, ISurfaceIdentifiable, IMovable, IVehicle, IAnimated, IMovingPlatform, ISurface, IHighlighted, IPuzzleObjectProperty
	{
		[SerializeField] private SurfaceIdentifiers identifier;

		private AnimatorWrapper animatorWrapper;
		private List<IVehicleEntrance> entrances;
		private List<PuzzleElement> childElements;
		private HighlightController highlight;

		public override bool IsLinkable { get { return true; } }
		/// <summary>
		/// The top of the bounding box serves as the surface the player stands on.
		/// </summary>
		public override float SurfaceHeight { get { return BoundingBox.max.y; } }
		public override bool IsBlocking { get { return true; } }
		public SurfaceIdentifiers SurfaceIdentifier { get { return identifier; } }

		public AnimatorWrapper AnimatorWrapper { get { return animatorWrapper; } }
		public BiomechanicStateHandler StateHandler { get; private set; }
		public List<IVehicleEntrance> Entrances { get { return entrances; } }
		public List<PuzzleElement> ChildElements { get { return childElements; } }
		public Vector3 Position { get { return BasePosition; } }
		public Vector3 Momentum { get; set; }
		public Vector3 MomentumDirection { get; }
		/// <summary>
		/// Any nonzero momentum, however small, counts as moving.
		/// </summary>
		public bool HasMomentum { get { return Momentum.sqrMagnitude > float.Epsilon; } }
		public bool IsWalkable { get { return true; } }
		public Vector3 Normal { get { return Vector3.up; } }
		public Transform OverrideParent { get { return null; } }

		/// <summary>
		/// Searches only the bus's own GameObject, not its children, and caches the result.
		/// </summary>
		public IHighlightController Highlight { get { return highlight = highlight ?? GetComponent<HighlightController>(); } }
		public void SetHighlightActive() { Highlight.SetHighlightLevel(HighlightLevel.Full); }
		public void SetHighlightInactive() { Highlight.SetHighlightLevel(HighlightLevel.Medium); }


		protected override void Awake()
		{
			base.Awake();

			Animator animator = gameObject.GetComponentInChildren<Animator>();
			StateHandler = animator.gameObject.AddComponent<BiomechanicStateHandler>();
			animatorWrapper = new AnimatorWrapper(animator);
			
			var rootMotion = animator.gameObject.AddComponent<TransformRootMotionApplier>();
			rootMotion.Initialize(AnimatorWrapper, gameObject.transform, true, true);

			// Both lists are taken once in Awake; inactive children are skipped and later
			// additions are not seen.
			entrances = new List<IVehicleEntrance>(GetComponentsInChildren<IVehicleEntrance>());
			childElements = new List<PuzzleElement>(GetComponentsInChildren<PuzzleElement>());
		}

		public void Center()
		{
		}
		
		/// <summary>
		/// Only the position is set, whatever the two flags say.
		/// </summary>
		public void SetCurrentNode(Node node, bool updateMomentum = true, bool updatePosition = true)
		{
			BaseTransform.position = node.SurfacePosition;
		}

		/// <summary>
		/// Copies the collider's current world bounds into the cache; call after the bus moves so
		/// the cached value matches where it is.
		/// </summary>
		public void UpdateBounds()
		{
			cachedBounds = bounds.bounds;
		}
	}
}
