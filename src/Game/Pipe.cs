/*
 * A switchable emitter defined entirely by serialized settings: a colour ID, an emission type, a
 * surface transform whose position and forward give the emission origin and direction, and whether
 * it ignites on start. It has no animator and cannot be linked.
 */
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
	public class Pipe : PuzzleElement, ISwitchable, IEmitter
	{
		[SerializeField]
		private ColorID id;

		[SerializeField]
		private EmissionID emissionType;

		[SerializeField]
		private Transform surfaceTransform;

		[SerializeField]
		private bool igniteOnStart;

		public override bool IsLinkable
		{
			get { return false; }
		}

		public ColorID ID
		{
			get { return id; }
		}

		public EmissionID EmissionType
		{
			get { return emissionType; }
		}

		public Vector3 EmissionOrigin
		{
			get { return surfaceTransform.position; }
		}

		public Vector3 EmissionDirection
		{
			get { return surfaceTransform.forward; }
		}

		public IAnimator Animator
		{
			get { return null; }
		}

		public bool IsOn { get; set; }

		public bool IgniteOnStart
		{
			get { return igniteOnStart; }
			set { igniteOnStart = value; }
		}
	}
}
