/*
 * A surface that breaks at once when hit, or after being walked on twice through Wear. Once broken
 * it stops being walkable, linkable and blocking and reports itself as leaking. IsPotentialLeak
 * switches a separate leak effect on or off. Its gizmo sits on the side of the surface that faces
 * the camera.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Services;
using Swizzle;

namespace Game
{
	public class BreakableSurface : Surface, IWearFromWalking, IBreakable, IHittable, ILeak, IPuzzleObjectProperty, IGizmo
	{
		[SerializeField] private GameObject brokenGraphics;
		[SerializeField] private GameObject wearGraphics;
		[SerializeField] private GameObject unbrokenGraphics;		
		[SerializeField] private Animator hitAnimator;
		[SerializeField] private Transform gizmoRoot;

		[SerializeField] private Transform leakPoint;
		[SerializeField] private GameObject leakEffect;

		private bool isPotentialLeak;

		/// <summary>
		/// Remaining wear before breaking; it only counts down and is exposed as CurrentState.
		/// </summary>
		private int amountOfLives = 2;
		private AnimatorWrapper animatorWrapper;

		public override bool IsWalkable { get { return base.IsWalkable && !IsBroken; } }
		public override bool IsLinkable { get { return base.IsLinkable && !IsBroken; } }
		public override bool IsBlocking { get { return base.IsBlocking && !IsBroken; } }
		public int CurrentState { get { return amountOfLives; } }
		public bool IsLeaking { get { return IsBroken; } }
		public bool IsBroken { get; private set; }
		public bool CanBeHit { get { return !IsBroken; } }

		/// <summary>
		/// Takes x and z from the surface and y from gizmoRoot, then adds the camera-facing offset
		/// from GizmoForward.
		/// </summary>
		public Vector3 GizmoPosition()
		{
			Vector3 pos = new Vector3(transform.position.x, gizmoRoot.position.y, transform.position.z);
			pos += GizmoForward();
			return pos;
		}

		public Vector3 GizmoForward()
		{
			ICameraService cam = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<ICameraService>();
			
			// Both vectors are flattened with xoz before comparing, so only horizontal direction
			// counts.
			Vector3 cameraLookDirection = cam.Camera.transform.position - BasePosition.xoz ();		
			Vector3 gizmoDirection = (gizmoRoot.position - transform.position).xoz ();
			// Mathf.Sign returns 1 for a zero dot product, so a camera exactly side-on leaves the
			// offset unflipped.
			float facing = Mathf.Sign(Vector3.Dot(cameraLookDirection.normalized, gizmoDirection.normalized));
									
			// If the gizmo offset points away from the camera's side the factor is -1 and the
			// offset is mirrored, e.g. (1,0,0) becomes (-1,0,0).
			return gizmoDirection * facing;
		}

		public Vector3 LeakPoint
		{
			// Falls back to the surface's own position when no leak point is assigned.
			get { return (leakPoint != null ? leakPoint : transform).position; }
		}

		public bool IsPotentialLeak
		{
			get { return isPotentialLeak; }
			set
			{
				// The effect is only touched when the value changes.
				if (isPotentialLeak != value)
				{
					isPotentialLeak = value;
                    SetLeakPotential(value);
				}
			}
		}

		public AnimatorWrapper AnimatorWrapper
		{
			get
			{	
				// With no hit animator a warning is logged and null is returned; otherwise one
				// wrapper is created on first use and reused.
				if(!hitAnimator)
				{
					Debug.LogWarning("No Animator was found on " + this + "!");
					return null;
				}

				return animatorWrapper = animatorWrapper ?? new AnimatorWrapper(hitAnimator);
			}
		}

		protected override void Awake()
		{
			base.Awake();

			// The broken object is activated, then SetBroken(false) turns off its renderers, so it
			// stays active but invisible until broken.
			if (brokenGraphics != null)
			{
				brokenGraphics.SetActive(true);	
			}
			
			SetBroken(false);
			SetLeakPotential(false);
		}
		
		/// <summary>
		/// A hit breaks the surface immediately and leaves the wear count unchanged.
		/// </summary>
		public void Hit(Node hitter)
		{
			Break(hitter);
		}
		
		public void Break(Node breaker)
		{			
			SetBroken(true);
		}
		
		/// <summary>
		/// Example: the first call takes lives from 2 to 1 and returns false; the second reaches 0,
		/// breaks and returns true, as does every later call.
		/// </summary>
		public bool Wear(Node hitter)
		{
			amountOfLives--;
			
			if(amountOfLives <= 0)
			{
				Break(hitter);
				return true;
			}
			
			return false;
		}

		private void SetLeakPotential(bool to)
		{
			if (leakEffect)
			{
				leakEffect.SetActive(to);
			}
		}
		
		private void SetBroken(bool to)
		{
			IsBroken = to;

			if (unbrokenGraphics != null)
			{
				unbrokenGraphics.SetActive(!to);
			}

			if (brokenGraphics != null)
			{
				// Renderers are toggled instead of the GameObject, so the broken object stays
				// active in both states.
				Renderer[] renderers = brokenGraphics.GetComponentsInChildren<Renderer>();

				foreach (Renderer renderer in renderers)
				{
					renderer.enabled = to;
				}
			}
		}
	}
}
