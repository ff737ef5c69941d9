/*
 * Heat source that starts active, is never linkable and is removed once depleted. Awake turns it
 * to face the level camera on the horizontal plane and then marks it active.
 */
using Fenralor.Utils.Services;
using Swizzle;
using UnityEngine;

namespace Game
{
	public class Fire : PuzzleElement, IHeatSource
	{
		#region Properties

		public override bool IsLinkable
		{
			get
			{
				return false;
			}
		}

		public bool Depleted { get; set; }
		public bool RemoveWhenDepleted { get { return true; } }

		public bool IsActive { get; set; }
		public bool StartActive { get { return true; } }
		
		#endregion
		#region Public Methods

		public void Consume()
		{
		}

		#endregion
		#region Private Methods

		protected override void Awake()
		{
			base.Awake();

			LevelCameraService service = GlobalServiceLocator.Instance.Get<LevelCameraService>();
			Camera cam = service.Camera;

			// Flattens the camera forward onto the XZ plane and negates it, so the fire faces the
			// camera without tilting.
			transform.forward = -cam.transform.forward.xoz();

			IsActive = StartActive;
		}
		#endregion


	}

}
