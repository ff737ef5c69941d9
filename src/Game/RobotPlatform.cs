/*
 * A following robot that serves as a walkable, linkable and blocking steel surface; its surface
 * height comes from surfacePoint, which is also given as OverrideParent, and it steps immediately.
 */
using UnityEngine;

namespace Game
{
	public class RobotPlatform : FollowingRobot, ISurface, IMovingPlatform
	{
		[SerializeField]
		private Transform surfacePoint;

		public override bool StepImmediately
		{
			get { return true; }
		}

		public override float SurfaceHeight
		{
			get { return surfacePoint.position.y; }
		}

		public SurfaceIdentifiers SurfaceIdentifier
		{
			get { return SurfaceIdentifiers.Steel; }
		}

		public Transform OverrideParent
		{
			get { return surfacePoint; }
		}

		public override bool IsLinkable
		{
			get { return true; }
		}

		public override bool IsWalkable
		{
			get { return true; }
		}

		public override bool IsBlocking
		{
			get { return true; }
		}
	}
}
