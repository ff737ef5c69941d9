/*
 * A surface that is never linkable and whose blocking flag starts false and changes only through
 * SetBlocking. In the editor it draws a translucent red cube at its position so it can be seen.
 */
using UnityEngine;

namespace Game
{
	public class BlockingSurface : Surface, IPlayerBlockable, IPuzzleObjectProperty
	{
		public override bool IsLinkable
		{
			get
			{
				return false;
			}
		}

		public override bool IsBlocking
		{
			get
			{
				return blocking;
			}
		}

		private bool blocking { get; set; }

		public void SetBlocking(bool to)
		{
			blocking = to;
		}

		protected void OnDrawGizmos()
		{
			// The previous gizmo colour is restored afterwards so other gizmo drawing is
			// unaffected.
			Color prev = Gizmos.color;
			Gizmos.color = new Color(1f, 0f, 0f, 0.25f);
			Gizmos.DrawCube(transform.position, transform.rotation * transform.lossyScale);
			Gizmos.color = prev;
		}
	}
}
