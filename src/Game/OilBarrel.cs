/*
 * A pushable, flammable oil barrel that leaves two trails: visited nodes, whose newest spill grows
 * while the barrel stands over it, and smear records, whose newest smear is stretched each frame
 * to follow the barrel. Awake must run first: it records the surface point's offset, hooks the
 * child Animator to a state handler and root-motion applier, and creates both lists. LateUpdate
 * then drives the spill and smear updates.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;
using Swizzle;
using UnityEngine;

namespace Game
{
	public class OilBarrel : PuzzleElement, IPushable, IFlammable, ILeaveTrailable, IExplodeable, IIrregularShape, IGizmo, IBarrel
	{
		[SerializeField]
		private Transform surfacePoint;

		private Vector3 momentum;

		private AnimatorWrapper animatorWrapper;
		/// <summary>
		/// Captured in Awake and reapplied every LateUpdate so the surface point moves with the
		/// barrel.
		/// </summary>
		private Vector3 surfaceOffset;

		/// <summary>
		/// Records are kept in insertion order; since LateUpdate only stretches the last one,
		/// appending a null-smear record stops the previous smear from following.
		/// </summary>
		private List<SmearData> smearData;

		public override float SurfaceHeight
		{
			get { return surfacePoint.position.y; }
		}

		public override bool IsLinkable
		{
			get { return false; }
		}

		public override bool IsBlocking
		{
			get { return true; }
		}

		#region IPushable API

		public float StoredAngle { get; set; }

		public bool IsAflame { get; set; }

		public bool Exploded { get; set; }

		public bool IsConsumable
		{
			get { return true; }
		}

		public bool PlayerMovesForward
		{
			get { return false; }
		}

		public bool HasMomentum
		{
			get { return Momentum.sqrMagnitude > Mathf.Epsilon; }
		}

		public override Vector3 Forward
		{
			get { return surfacePoint.forward; }
		}

		public Vector3 Momentum
		{
			get { return momentum; }
			// Recomputes MomentumDirection on every assignment so the two stay in step.
			set
			{
				momentum = value;
				MomentumDirection = value.SafeNormalize(Vector3.zero);
			}
		}

		public Vector3 MomentumDirection { get; private set; }

		public List<Node> Trail { get; private set; }

		public List<ISmear> Smears
		{
			get
			{
				// Builds a new list per read, including nulls, so writes through it change the
				// smear objects themselves rather than smearData.
				List<ISmear> smears = new List<ISmear>(smearData.Count);
				foreach (SmearData smear in smearData)
				{
					smears.Add(smear.Smear);
				}

				return smears;
			}
		}

		public Vector3 GizmoPosition()
		{
			return surfacePoint.position;
		}

		public Vector3 GizmoForward()
		{
			return surfacePoint.forward;
		}

		public AnimatorWrapper AnimatorWrapper
		{
			get { return animatorWrapper; }
		}
		public BiomechanicStateHandler StateHandler { get; private set; }

		#endregion

		#region Highlight

		public IHighlightController Highlight { get; private set; }

		public void SetHighlightActive()
		{
			// Fetched from this GameObject on first use and cached; active is Full, inactive
			// Medium.
			Highlight = Highlight ?? GetComponent<IHighlightController>();
			Highlight.SetHighlightLevel(HighlightLevel.Full);
		}

		public void SetHighlightInactive()
		{
			Highlight = Highlight ?? GetComponent<IHighlightController>();
			Highlight.SetHighlightLevel(HighlightLevel.Medium);
		}
		#endregion
		protected override void Awake()
		{
			base.Awake();

			surfaceOffset = surfacePoint.position - baseTransform.position;

			Animator animator = gameObject.GetComponentInChildren<Animator>();
			StateHandler = animator.gameObject.AddComponent<BiomechanicStateHandler>();

			animatorWrapper = new AnimatorWrapper(
				gameObject.GetComponentInChildren<Animator>());

			TransformRootMotionApplier applier = animator.gameObject.AddComponent<TransformRootMotionApplier>();
			applier.Initialize(
				AnimatorWrapper,
				gameObject.transform,
				true,
				true);

			Trail = new List<Node>();

			smearData = new List<SmearData>();
		}

		public void SetAflame()
		{
			IsAflame = true;
		}

		public void Explode()
		{
			Exploded = true;
		}

		public void Extinguish()
		{
			IsAflame = false;
		}

		public void AddToTrail(Node node)
		{
			if (!Trail.Contains(node))
			{
				Trail.Add(node);
			}
		}

		public void AddToTrail(ISmear smear, Node source, List<Node> neighbours)
		{
			if (smear == null)
			{
				smearData.Add(new SmearData(null, null, null));
				return;
			}

			// A duplicate smear is ignored; a new one starts at zero length on the source node's
			// pip.
			foreach (SmearData data in smearData)
			{
				if (data.Smear == smear)
				{
					return;
				}
			}

			smear.StartPosition = source.SourceElement.PipTransform.position;
			smear.EndPosition = source.SourceElement.PipTransform.position;
			smearData.Add(new SmearData(smear, source, neighbours));
		}

		public void ChangeTrailPositions(Vector3 startPos, Vector3 endPos)
		{
			// Acts on the newest record, which must exist and hold a smear.
			Smears[Smears.Count - 1].StartPosition = startPos;
			Smears[Smears.Count - 1].EndPosition = endPos;
		}

		public void ChangeTrailStartPosition(Vector3 startPos)
		{
			Smears[Smears.Count - 1].StartPosition = startPos;
		}

		public void ChangeTrailEndPosition(Vector3 endPos)
		{
			Smears[Smears.Count - 1].EndPosition = endPos;
		}

		public void ClearTrail()
		{
			Trail.Clear();
		}

		public void SetCurrentNode(Node node, bool updateMomentum = true, bool updatePosition = true)
		{
			BaseTransform.position = node.SurfacePosition;
		}

		public void Center()
		{
		}

		public void ApplyAngle()
		{
			// Rotates about world up by StoredAngle degrees, then clears it so repeated calls
			// don't stack.
			BaseTransform.Rotate(Vector3.up * StoredAngle, Space.World);
			StoredAngle = 0;
		}

		protected void LateUpdate()
		{
			surfacePoint.position = baseTransform.position + surfaceOffset;

			if (Trail.Count > 0)
			{
				// Only the newest trail node is checked; the spill grows this frame when the xoz()
				// offset's squared length is under 0.1, about 0.32 units.
				ISpill spill = Trail[Trail.Count - 1].SourceElement as ISpill;

				if (Trail[Trail.Count - 1].SourceElement != null
					&& (surfacePoint.position - spill.Position).xoz().sqrMagnitude < 0.1f)
				{
					spill.Grow();
				}
			}

			if (smearData.Count > 0)
			{
				SmearData currentData = smearData[smearData.Count - 1];
				if (currentData.Smear != null)
				{
					UpdateSmear(currentData);
				}
			}
		}

		private void UpdateSmear(SmearData smear)
		{
			Vector3 smearStartPos = smear.Smear.StartPosition;
			float smearY = smearStartPos.y;
			// No update while the smear start is over 0.1 units above or below the base, e.g.
			// start y 1.2 against base y 1.0.
			if (Mathf.Abs(smearY - BaseTransform.position.y) > 0.1f)
			{
				return;
			}

			Vector3 smearEndPos = BaseTransform.position;
			Vector3 direction = (smear.Smear.StartPosition - BaseTransform.position).x0z().normalized;
			smearEndPos.y = GetSmearY(smear.Source, smear.GetDestination(direction));

			smear.Smear.EndPosition = smearEndPos;
		}

		private float GetSmearY(Node start, Node end)
		{
			// Takes the higher pip height of source and destination, e.g. 0.5 and 1.0 give 1.0;
			// with no destination the source height is used.
			Vector3 sourcePosition = start.SourceElement.PipTransform.position;
			Vector3 destinationPosition = end != null ? end.SourceElement.PipTransform.position : sourcePosition;

			return Mathf.Max(sourcePosition.y, destinationPosition.y);
		}

		public class SmearData
		{
			private readonly IEnumerable<Node> neighbours; 

			public SmearData(ISmear smear, Node source, IEnumerable<Node> neighbours)
			{
this.neighbours = neighbours;
				Smear = smear;
				Source = source;
			}

			public ISmear Smear { get; private set; }

			public Node Source { get; private set; }

			public Node Destination { get; private set; }

			public Node GetDestination(Vector3 direction)
			{
				// Searches only until a destination is found, then caches it; until then each call
				// searches again, comparing the normalized source-to-neighbour vector with
				// direction by Unity's Vector3 equality.
				if (Destination == null)
				{
					foreach (Node neighbour in neighbours)
					{
						Vector3 d = (neighbour.SurfacePosition - Source.SurfacePosition).normalized;
						if (d == direction)
						{
							Destination = neighbour;
							break;
						}
					}
				}

				return Destination;
			}
		}
	}
}
