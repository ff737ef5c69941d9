/*
 * Node action that stops the current mission's music and ambience when activated, each switchable
 * in the inspector. InjectDependencies must run before OnActivate, since it builds the
 * MissionTrackManager from the audio and mission selection services.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Game
{
    public class StopMissionTrackAction : Action
    {
        private MissionTrackManager missionTrackManager;

        [SerializeField]
        private bool stopMusic = true;

        [SerializeField]
        private bool stopAmbience = true;

        public void InjectDependencies(AudioService audioService, MissionSelectionService missionSelectionService)
        {
            // Each injection builds a fresh manager, separate from the one used by
            // PlayMissionTrackAction.
            missionTrackManager = new MissionTrackManager(missionSelectionService, audioService);
        }

        public override void OnActivate()
        {
            base.OnActivate();

            missionTrackManager.StopMissionTracks(stopMusic, stopAmbience);
        }
    }
}
