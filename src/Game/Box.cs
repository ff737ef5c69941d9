/*
 * A movable box that the player can push, pull, rotate, break and float. Awake finds the child
 * Animator and attaches a state handler, a root-motion applier and animation events to it, so the
 * box moves by animation. Setting IsFloating snaps the box onto the water level stored by
 * SetWaterLevel, which must be called first. Breaking only swaps graphics, and highlighting uses a
 * HighlightController found lazily among the children.
 */
using UnityEngine;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;

namespace Game
{
	/// <summary>
	/// An object that can be moved around by the character.
	/// </summary>
	public class Box : PuzzleElement, IPushable, IPullable, IBreakable, IFloatable, ISurface, IMovable, IIrregularShape, IRotatable, IHighlighted, IObjectiveFlaggable, ILaserBlocker, IAnimated, IPuzzleObjectProperty, ISurfaceIdentifiable
	{
		[SerializeField] private Transform graphic;
		[SerializeField] private Transform surfacePoint;
		[SerializeField] private GameObject brokenGraphic;
		[SerializeField] private SurfaceIdentifiers surfaceType;
		[SerializeField] private bool flagWhenMoved;
		[SerializeField] private Color flaggedColor = Color.red;

		/// <summary>
		/// Written only through Momentum, which also refreshes MomentumDirection.
		/// </summary>
		private Vector3 momentum;
		private AnimatorWrapper animatorWrapper;
		private bool isFloating;
		private float waterLevel;
		private HighlightController highlight;

		public bool UseNormal { get { return false; } }
		public SurfaceIdentifiers SurfaceIdentifier { get { return surfaceType; } }
		public float ObjectHeight { get; private set; }
		/// <summary>
		/// Read live from surfacePoint, so it follows the box as it moves or floats.
		/// </summary>
		public override float SurfaceHeight { get { return surfacePoint.position.y; } }
		public override Transform PipTransform { get { return surfacePoint; } }
		public override bool IsLinkable { get { return true; } }
		public override bool IsBlocking { get { return true; } }

		public Vector3 Momentum
		{
			get { return momentum; }
			set
			{
				momentum = value;
				// Zero momentum gives a zero direction because zero is the SafeNormalize fallback;
				// for example (0,0,3) gives (0,0,1).
				MomentumDirection = Vector3Extensions.SafeNormalize(value, Vector3.zero);
			}
		}

		public Vector3 MomentumDirection { get; private set; }

		public bool HasMomentum
		{
			get { return Momentum.sqrMagnitude > Mathf.Epsilon; }
		}

		public bool PlayerMovesForward
		{
			get { return true; }
		}

		public bool IsBroken { get; set; }

		public Transform GizmoRoot { get { return transform; } }

		public bool IsWalkable { get { return true; } }
		public Vector3 Normal { get { return Vector3.up; } }
		public AnimatorWrapper AnimatorWrapper { get { return animatorWrapper; } }
		public BiomechanicStateHandler StateHandler { get; private set; }

		public float StoredAngle { get; set; }

		/// <summary>
		/// The first HighlightController among the children is cached on first use; the highlight
		/// methods below need one to exist.
		/// </summary>
		public IHighlightController Highlight
		{
			get
			{
				if (highlight == null)
				{
					highlight = GetComponentInChildren<HighlightController>();
				}
				return highlight;
			}
		}

		public void SetHighlightActive()
		{
			Highlight.SetHighlightLevel(HighlightLevel.Full);
			if (flagWhenMoved)
			{
				// The field can be used directly here because the Highlight getter on the line
				// above has just filled it.
				highlight.SetColor (flaggedColor);
			}
		}

		public void SetHighlightInactive()
		{
			// Inactive means the Medium level, not off; flagged boxes keep the flagged colour in
			// both states.
			Highlight.SetHighlightLevel(HighlightLevel.Medium);
			if (flagWhenMoved)
			{
				highlight.SetColor (flaggedColor);
			}
		}

		public bool IsFloating
		{
			get { return isFloating; }
			set
			{
				// Acts only on a real change, so setting the same value twice neither retriggers
				// the animator nor moves the box.
				if (isFloating != value)
				{
					isFloating = value;
					AnimatorWrapper.SetBool(AnimationConstants.FLOATING_HASH, value);

					// Entering the float state snaps the base height to the stored water level,
					// for example y 2.0 to 1.5 when the level is 1.5; leaving it does not move the
					// box.
					if (isFloating)
					{
						Vector3 pos = baseTransform.position;
						pos.y = waterLevel;
						baseTransform.position = pos;
					}
				}
			}
		}

		public bool FlaggedForObjective { get { return flagWhenMoved; } }

		/// <summary>
		/// Only the visuals change: the main graphic is hidden and the broken graphic shown if one
		/// exists; IsBroken is not set here.
		/// </summary>
		public void Break(Node breaker)
		{
			graphic.gameObject.SetActive(false);

			if (brokenGraphic != null)
			{
                brokenGraphic.SetActive(true);
            }
		}

		public void SetWaterLevel(float waterLevel)
		{
			this.waterLevel = waterLevel;
		}

		/// <summary>
		/// Places the base at the node's surface position whatever the two flags say.
		/// </summary>
		public void SetCurrentNode(Node node, bool updateMomentum = true, bool updatePosition = true)
		{
			BaseTransform.position = node.SurfacePosition;
		}

		/// <summary>
		/// Rotates about local up by StoredAngle degrees and then clears it, so a second call does
		/// nothing; for example 90 gives one quarter turn.
		/// </summary>
		public void ApplyAngle()
		{
			transform.Rotate(Vector3.up * StoredAngle, Space.Self);
			StoredAngle = 0;
		}

		protected override void Awake()
		{
			base.Awake();
			// Measured once in Awake: with surfacePoint at y 1.5 and the root at y 0.5,
			// ObjectHeight is 1.0.
			ObjectHeight = surfacePoint.position.y - transform.position.y;
			// Awake needs an Animator somewhere in the children; the added components live on that
			// Animator's GameObject.
			Animator animator = gameObject.GetComponentInChildren<Animator>();
			StateHandler = animator.gameObject.AddComponent<BiomechanicStateHandler>();
			animatorWrapper = new AnimatorWrapper(animator);
			
			var rootMotion = animator.gameObject.AddComponent<Fenralor.Utils.Animations.TransformRootMotionApplier>();
			rootMotion.Initialize(AnimatorWrapper, gameObject.transform, true, true);
			var animEvents = animator.gameObject.AddComponent<MecanimAnimationEvents>();

			// The broken graphic starts hidden until Break shows it.
			if (brokenGraphic != null)
			{
				brokenGraphic.SetActive(false);
			}
		}

		public void Center()
		{
		}
	}
}
