// The scenes of the game, built in code the way their scene files would build them.
using Fenralor.Utils.Flow;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// "Main": the app flow, which lives across scene loads, the UI's event system, the services made at start,
    /// and the Swrve custom-button listener.
    /// </summary>
    public static void BuildMain()
    {
        Object.DontDestroyOnLoad(new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>().gameObject);
        JsonUtility.FromJsonOverwrite("{\"stateMachine\": {\"stateMachineData\": \"AppFlow\"}}",
            new GameObject("FlowLayerStack").AddComponent<FlowLayerStack>());

        JsonUtility.FromJsonOverwrite("{\"preloadServices\": [\"Fenralor.Utils.Events.GlobalEvents\", \"Fenralor.Utils.Services.FlowLayerService\", "
            + "\"Fenralor.Utils.CoroutineService\", \"Fenralor.Utils.UnityCallbackService\", \"Game.GameRemoteStorageService\", \"Game.MissionObjectiveService\", "
            + "\"Game.MissionUnlockedService\", \"Game.MissionTrackerService\", \"Game.ReplayService\", \"Game.ObjectiveAwardService\", \"Game.CutsceneAudioService\", "
            + "\"Fenralor.Utils.Data.TimePlayedTrackerService\", \"Game.AnalyticsTrackerService\", \"Game.AnalyticsFirstTimeUserFunnelTrackerService\", "
            + "\"Game.LocalNotificationScheduler\", \"Game.GlobalLocalizationParamsService\", \"Fenralor.Utils.Settings.GraphicsSettingsService\", \"Game.ResolutionService\", "
            + "\"Fenralor.Utils.DebugMenu.DebugMenuBaseGUIService\"]}",
            new GameObject("PreloadServices").AddComponent<PreloadServices>());
        new GameObject("FPSMeter").AddComponent<Game.FPSMeter>();
        // The game's handler of Swrve in-app messages' custom buttons, beside the SDK, across scene loads.
        Object.DontDestroyOnLoad(new GameObject("CustomButtonListener").AddComponent<Game.CustomButtonListener>().gameObject);
    }

    /// <summary>
    /// "Menu", which quitting a mission loads: nothing of its own yet, the app flow goes on.
    /// </summary>
    public static void BuildMenu()
    {
    }
}
