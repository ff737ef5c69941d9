/*
 * Holds the camera registered for cutscenes; the last registration wins.
 */
using UnityEngine;

namespace Game
{
	public class CutsceneCameraService : ICameraService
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
	}
}
