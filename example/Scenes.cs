// The scenes of the game, built in code the way their scene files would build them.
using Fenralor.Utils.Flow;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// "Main": the services made at start and the app flow.
    /// </summary>
    public static void BuildMain()
    {
        GameObject preload = new GameObject("PreloadServices");
        JsonUtility.FromJsonOverwrite("{\"preloadServices\": [\"Fenralor.Utils.Events.GlobalEvents\", \"Fenralor.Utils.Services.FlowLayerService\", \"Fenralor.Utils.CoroutineService\", \"Fenralor.Utils.UnityCallbackService\"]}",
            preload.AddComponent<PreloadServices>());
    }
}
