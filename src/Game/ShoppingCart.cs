/*
 * A pushable, pullable cart that can be electrified and keeps its motion. Setting Momentum also
 * refreshes MomentumDirection, and HasMomentum treats a squared length up to Mathf.Epsilon as
 * none. Awake must run first: it wraps the child Animator and adds a state handler, a root-motion
 * applier driving this object's transform, and animation events to the Animator's GameObject. Its
 * box comes live from the BoxCollider, and its surface point supplies height and forward.
 */
using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
	public class ShoppingCart : PuzzleElement, IPushable, IPullable, IElectrifiable, IKeepMotionable, IIrregularShape, IHighlighted, IConductible
	{
		[SerializeField]
		private Transform surfacePoint;
		[SerializeField]
		protected BoxCollider bounds;
		private bool electrified;
		private Vector3 momentum;
		private AnimatorWrapper animatorWrapper;

		public override float SurfaceHeight
		{
			get { return surfacePoint.position.y; }
		}

		public Vector3 Momentum
		{
			get { return momentum; }
			set
			{
				momentum = value;
				MomentumDirection = value.SafeNormalize(Vector3.zero);
			}
		}

		public Vector3 MomentumDirection { get; private set; }

		public bool HasMomentum
		{
			get { return Momentum.sqrMagnitude > Mathf.Epsilon; }
		}

		public override bool IsLinkable
		{
			get { return false; }
		}

		public override bool IsBlocking
		{
			get { return true; }
		}

		public bool PlayerMovesForward
		{
			get { return true; }
		}

		public Bounds CurrentBox
		{
			get { return bounds.bounds; }
		}

		public bool Electrified
		{
			get { return electrified; }
			set { electrified = value; }
		}

		public AnimatorWrapper AnimatorWrapper
		{
			get { return animatorWrapper; }
		}

		public override Vector3 Forward
		{
			get { return surfacePoint.forward; }
		}

		protected override void Awake()
		{
			base.Awake();

			Animator animator = gameObject.GetComponentInChildren<Animator>();

			// GetComponentInChildren also searches this GameObject itself, so the Animator may sit
			// on the root.
			animatorWrapper = new AnimatorWrapper(
				gameObject.GetComponentInChildren<Animator>());

			StateHandler = animator.gameObject.AddComponent<BiomechanicStateHandler>();

			TransformRootMotionApplier applier = animator.gameObject.AddComponent<TransformRootMotionApplier>();
			applier.Initialize(
				AnimatorWrapper,
				gameObject.transform,
				true,
				true);

			animator.gameObject.AddComponent<MecanimAnimationEvents>();
		}

		#region Highlight

		public void SetHighlightActive()
		{
			// The controller is fetched as the concrete HighlightController on first use and
			// cached; active is Full, inactive Medium.
			Highlight = Highlight ?? GetComponent<HighlightController>();
			Highlight.SetHighlightLevel(HighlightLevel.Full);
		}

		public void SetHighlightInactive()
		{
			Highlight = Highlight ?? GetComponent<HighlightController>();
			Highlight.SetHighlightLevel(HighlightLevel.Medium);
		}

		public IHighlightController Highlight { get; private set; }

		#endregion

		public void SetCurrentNode(Node node, bool updateMomentum = true, bool updatePosition = true)
		{
			// Snaps the base onto the node's surface position.
			BaseTransform.position = node.SurfacePosition;
		}

		public void Center()
		{
		}

		public BiomechanicStateHandler StateHandler { get; private set; }
	}
}
