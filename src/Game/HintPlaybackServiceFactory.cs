/*
 * Builds the hint playback service from three located services and three materials loaded from
 * Resources under UI/Hints. Each material is copied with new Material, so the color changes the
 * service makes to the line, pip and gizmo materials land on these copies and not on the loaded
 * assets.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class HintPlaybackServiceFactory : IServiceFactory<HintPlaybackService>
	{
		public HintPlaybackService Construct(IServiceLocator serviceLocator) {
			GlobalEvents events = serviceLocator.Get<GlobalEvents>();
			LevelCameraService levelCameraService = serviceLocator.Get<LevelCameraService>();
			InteractionPrefabs interactionPrefabs = serviceLocator.Get<InteractionPrefabs>();
			Material line = new Material(Resources.Load<Material>("UI/Hints/HintLine"));
			Material pip = new Material(Resources.Load<Material>("UI/Hints/HintPip"));
			Material gizmoIndicator = new Material(Resources.Load<Material>("UI/Hints/HintGizmo"));
			return new HintPlaybackService(events, levelCameraService, line, pip, gizmoIndicator, interactionPrefabs);
		}
	}
}
