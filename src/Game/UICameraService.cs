/*
 * Holds the camera used for UI. Unregistering clears it only when the same camera is passed, so an
 * older camera's removal does not wipe a newer registration.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class UICameraService : IService
	{
		private Camera camera;

		public Camera Camera
		{
			get
			{
				return camera;
			}
		}

		public void RegisterCamera(Camera camera)
		{
			this.camera = camera;
		}
		
		public void UnregisterCamera(Camera camera)
		{
			if (this.camera == camera)
			{
				this.camera = null;
			}
		}
	}
}
