/*
 * A surface that blocks and can't be walked on or linked; Awake creates a separate GameObject 1000
 * units along every axis from it and returns that as PipTransform.
 */
using UnityEngine;

namespace Game
{
	public class PiplessSurface : Surface
	{
		private Transform farAway;

		public override bool IsWalkable
		{
			get { return false; }
		}

		public override bool IsLinkable
		{
			get { return false; }
		}

		public override bool IsBlocking
		{
			get { return true; }
		}

		public override Transform PipTransform
		{
			get { return farAway; }
		}

		protected override void Awake()
		{
			base.Awake();

			farAway = new GameObject("Far Away Pip").transform;
			farAway.position = transform.position + Vector3.one * 1000;
		}
	}
}
