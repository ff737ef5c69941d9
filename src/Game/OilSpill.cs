/*
 * An oil spill that can burn and can grow: its graphic starts at a tenth of full size in Awake,
 * and Grow enlarges it until it reaches full scale. Smears handed to AddSmear are reparented under
 * it.
 */
using Fenralor.Utils.Animations;
using UnityEngine;



namespace Game
{
	public class OilSpill : PuzzleElement, IFlammable, IGizmo, ISpill
	{
		[SerializeField]
		private Transform surfacePoint;
		[SerializeField]
		private Transform graphic;

		[SerializeField]
		private Transform gizmoPosition;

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
			get { return false; }
		}

		#region IFlammable

		public bool IsConsumable
		{
			get { return true; }
		}

		public bool IsAflame { get; set; }

		#endregion
		public Vector3 GizmoPosition()
		{
			return gizmoPosition.position;
		}

		public Vector3 GizmoForward()
		{
			return gizmoPosition.forward;
		}

		public Vector3 Position
		{
			get { return surfacePoint.position; }
		}

		protected override void Awake()
		{
			base.Awake();
			graphic.localScale = Vector3.one * 0.1f; 
		}

		public void AddSmear(Transform smear)
		{
			smear.parent = transform;
		}

		public void SetAflame()
		{
			IsAflame = true;
		}

		public void Extinguish()
		{
			IsAflame = false;
		}

		public void Grow()
		{
			// Adds 0.1 per second to each axis, so growing continuously from 0.1 to the 1.0 cap
			// takes nine seconds; only x is checked, and the cap resets all axes to one.
			graphic.localScale += Vector3.one * 0.1f * Time.deltaTime;
			if (graphic.localScale.x > 1.0f)
			{
				graphic.localScale = Vector3.one;
			}
		}
	}
}
