/*
 * Stops and resumes mission music around cutscenes, as configured. A cutscene start records the
 * cutscene and, if the config lists it as stopping music, fades out the music track only. The
 * matching end resumes both music and ambience if the recorded cutscene is listed as resuming,
 * then clears the record.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class CutsceneAudioService : IService
    {
        private MissionTrackManager missionTrackManager;
        private CutscenesMusicConfig cutscenesMusicConfig;
        private CutsceneSequence currentCutscene;

        public CutsceneAudioService(GlobalEvents globalEvents, MissionSelectionService missionSelectionService, AudioService audioService, CutscenesMusicConfig cutscenesMusicConfig)
        {
            this.cutscenesMusicConfig = cutscenesMusicConfig;

            missionTrackManager = new MissionTrackManager(missionSelectionService, audioService);

            globalEvents.Subscribe<CutsceneEvent>(OnCutsceneEvent);
            globalEvents.Subscribe<CutsceneEndEvent>(OnCutsceneEndEvent);
        }

        private void OnCutsceneEvent(CutsceneEvent e)
        {
            // Recorded even when null, so a second start before an end replaces the first, and the
            // end checks only the latest.
            currentCutscene = e.Cutscene;
            if (e.Cutscene != null && cutscenesMusicConfig.StopsMusic(e.Cutscene))
            {
                missionTrackManager.StopMissionTracks(true, false);
            }
        }

        private void OnCutsceneEndEvent(CutsceneEndEvent e)
        {
            if (currentCutscene != null && cutscenesMusicConfig.ResumesMusic(currentCutscene))
            {
                missionTrackManager.PlayMissionTracks(true, true);
            }
            currentCutscene = null;
        }
    }
}
