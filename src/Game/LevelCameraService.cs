/*
 * Holds the level camera and disables it while a cutscene runs, listening on global events for
 * cutscene start and end.
 */
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using UnityEngine;

namespace Game
{
    public class LevelCameraService : ICameraService
    {
		private Camera camera;
		
		public LevelCameraService(GlobalEvents globalEvents)
		{
			globalEvents.Subscribe<CutsceneEvent>(OnCutscene);
			globalEvents.Subscribe<CutsceneEndEvent>(OnCutsceneEnd);
		}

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

		private void OnCutscene(CutsceneEvent evt)
		{
			// Unity's object test is false for an unassigned or destroyed camera, so events
			// arriving before registration or after destruction are ignored.
			if (camera)
			{
				camera.enabled = false;
			}
		}

		private void OnCutsceneEnd(CutsceneEndEvent evt)
		{
			if (camera)
			{
				camera.enabled = true;
			}
		}
    }
}
