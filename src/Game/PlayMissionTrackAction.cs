/*
 * Node action that plays the current mission's music and ambience when activated, each switchable
 * in the inspector. InjectDependencies must run before OnActivate, since it builds the
 * MissionTrackManager from the audio and mission selection services.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Game
{
    public class PlayMissionTrackAction : Action
    {
        private MissionTrackManager missionTrackManager;

        [SerializeField]
        private bool playMusic = true;

        [SerializeField]
        private bool playAmbience = true;

        public void InjectDependencies(AudioService audioService, MissionSelectionService missionSelectionService)
        {
            // Each injection builds a fresh manager instead of reusing the previous one.
            missionTrackManager = new MissionTrackManager(missionSelectionService, audioService);
        }

        public override void OnActivate()
        {
            base.OnActivate();

            missionTrackManager.PlayMissionTracks(playMusic, playAmbience);
        }
    }
}
