/*
 * Resolves the global events, mission selection and audio services from the locator, loads the
 * music config from Resources at "Audio/CutscenesMusicConfig", and builds the cutscene audio
 * service, which subscribes to cutscene events as soon as it is constructed.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils.Services.Internal;
using UnityEngine;

namespace Game
{
    public class CutsceneAudioServiceFactory : IServiceFactory<CutsceneAudioService>
    {
        public CutsceneAudioService Construct(IServiceLocator serviceLocator)
        {
            var globalEvents = serviceLocator.Get<GlobalEvents>();
            var missionSelectionService = serviceLocator.Get<MissionSelectionService>();
            var audioService = serviceLocator.Get<AudioService>();
            var cutscenesMusicConfig = Resources.Load<CutscenesMusicConfig>("Audio/CutscenesMusicConfig");
            return new CutsceneAudioService(globalEvents, missionSelectionService, audioService, cutscenesMusicConfig);
        }
    }
}
