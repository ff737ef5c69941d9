/*
 * Holds string constants naming states such as idle, moving, breaking, and UI slide or idle in and
 * out, so callers share one spelling.
 */
using UnityEngine;

namespace Fenralor.Utils.Actors
{
	public class BiomechanicState
	{
	    public const string MainIdle = "MainIdle";
		public const string Breaking = "Breaking";
		public const string Idle = "Idle";
		public const string Moving = "Moving";
		public const string UIIdleIn = "UIIdleIn";
		public const string UIIdleOut = "UIIdleOut";
		public const string UISlideIn = "UISlideIn";
		public const string UISlideOut = "UISlideOut";
	}
}
