/*
 * A following robot carrying a deadly laser whose on state follows WakeUp, Sleep and Break, each
 * applied after the base call. It stands on a walkable steel surface whose height comes from
 * surfacePoint, and the laser starts at laserSourcePoint facing the base's forward.
 */
using UnityEngine;

namespace Game
{
	public class RobotSaw : FollowingRobot, IDeadlyLaser
	{
		[SerializeField]
		private Transform surfacePoint;
		[SerializeField]
		private Transform laserSourcePoint;

		private bool isOn = false;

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

		public Vector3 SourcePoint
		{
			get { return laserSourcePoint.position; }
		}

		public Vector3 Direction
		{
			get { return BaseTransform.forward; }
		}

		public bool IsOn { get { return isOn; } }

		public override void WakeUp()
		{
			base.WakeUp();

			isOn = true;
		}

		public override void Sleep()
		{
			base.Sleep();

			isOn = false;
		}

		public Bounds GetCurrentBox(Node blocker)
		{

            // Off, it reports a zero-size box 1000 units out on every axis; on, a one-unit cube
            // centred one unit ahead of the base.
            if (!isOn)
                return new Bounds(Vector3.one * 1000, Vector3.zero);

			return new Bounds(BaseTransform.position + BaseTransform.forward * 1f, Vector3.one * 1f);
		}

		public override void Break(Node breaker)
		{
			base.Break(breaker);

			isOn = false;
			// Breaking also deactivates the laser source GameObject.
			laserSourcePoint.gameObject.SetActive(false);
		}
	}
}
