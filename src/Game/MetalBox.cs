/*
 * Adds an electrified flag to a Box and reports the attached BoxCollider's current world-space
 * bounds as CurrentBox.
 */
using UnityEngine;

namespace Game
{
	public class MetalBox : Box, IElectrifiable, IConductible
	{
		[SerializeField]
		protected BoxCollider bounds;
		private bool electrified;

		public Bounds CurrentBox
		{
			get { return bounds.bounds; }
		}

		public bool Electrified
		{
			get { return electrified; }
			set { electrified = value; }
		}
	}
}
