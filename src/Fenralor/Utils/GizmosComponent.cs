/*
 * Base class for editor gizmos: with lockGizmos off they draw only while selected, with it on they
 * always draw, tinted by color and with the previous gizmo colour restored afterwards.
 */
using UnityEngine;

namespace Fenralor.Utils
{
	public abstract class GizmosComponent : MonoBehaviour
	{
		[SerializeField]
		protected Color color = Color.white;
		[SerializeField]
		protected float scale = 1.0f;
		[SerializeField]
		protected bool lockGizmos = false;

		protected abstract void DrawGizmos();

		protected void OnDrawGizmosSelected()
		{
			if (!lockGizmos)
			{
				DoGizmos();
			}
		}

		protected void OnDrawGizmos()
		{
			if (lockGizmos)
			{
				DoGizmos();
			}
		}

		private void DoGizmos()
		{
			Color gizmosColor = Gizmos.color;
			Gizmos.color *= color;
			DrawGizmos();
			Gizmos.color = gizmosColor;
		}
	}
}
