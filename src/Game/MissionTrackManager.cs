/*
 * Plays or fades out the current mission's music and ambience on two tracks named "Music" and
 * "Ambience", obtained from the audio service once at construction. Each call reads the mission
 * fresh from the selection service, and the boolean flags pick which of the two tracks are
 * affected.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class MissionTrackManager
    {
        protected AudioTrackImpl musicAudioTrackImpl;
        protected AudioTrackImpl ambienceTrackAudioImpl;
        private MissionSelectionService missionSelectionService;

        private MissionDatabase.MissionData MissionData
        {
            get
            {
                // Null when CurrentMission is null or isn't MissionData, and both public methods
                // then do nothing.
                return missionSelectionService.CurrentMission as MissionDatabase.MissionData;
            }
        }

        public MissionTrackManager(MissionSelectionService missionSelectionService, AudioService audioService)
        {
            this.missionSelectionService = missionSelectionService;

            musicAudioTrackImpl = audioService.GetOrCreate("AudioTrackImpl", "Music") as AudioTrackImpl;
            ambienceTrackAudioImpl = audioService.GetOrCreate("AudioTrackImpl", "Ambience") as AudioTrackImpl;
        }

        public void PlayMissionTracks(bool playMusic, bool playAmbience)
        {
            var data = MissionData;
            if (data == null) return;

            if (playMusic)
            {
                // Both tracks use the mission's AssetsFadeDuration, for starting here and for
                // fading out in StopMissionTracks.
                musicAudioTrackImpl.Play(data.Music, data.AssetsFadeDuration);
            }
            if (playAmbience)
            {
                ambienceTrackAudioImpl.Play(data.Ambience, data.AssetsFadeDuration);
            }
        }

        public void StopMissionTracks(bool stopMusic, bool stopAmbience)
        {
            var data = MissionData;
            if (data == null) return;

            if (stopMusic)
            {
                musicAudioTrackImpl.FadeOutAndStopCurrentTrack(data.AssetsFadeDuration);
            }
            if (stopAmbience)
            {
                ambienceTrackAudioImpl.FadeOutAndStopCurrentTrack(data.AssetsFadeDuration);
            }
        }
    }
}
