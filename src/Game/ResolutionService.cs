/*
 * Keeps the screen resolution and fullscreen flag, saved in a local data packet. The constructor
 * loads the packet and calls GetAndApplySupportedResolutions. That method reads Screen.resolutions
 * and takes the last entry as the highest. It restores the saved width, height and fullscreen,
 * falling back to that entry and the current fullscreen state. It applies the result when it
 * differs from Screen.currentResolution. ApplyResolution and SetFullScreen save each change before
 * handing it to Screen.
 */
using Fenralor.Utils.Data;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class ResolutionService : IService
    {
        private const string RESOLUTION_SAVE_DATA_KEY = "ResolutionSaveData";
        private const string RESOLUTION_WIDTH_KEY = "ResolutionWidth";
        private const string RESOLUTION_HEIGHT_KEY = "ResolutionHeight";
        private const string FULLSCREEN_KEY = "FullScreen";

        private readonly LocalDataManager localDataManager;

        private readonly DataPacket resolutionSaveData;

        public ResolutionService(LocalDataManager localDataManager)
        {
            this.localDataManager = localDataManager;
            resolutionSaveData = localDataManager.GetDataPacket(RESOLUTION_SAVE_DATA_KEY, true);
            // Must run after resolutionSaveData is assigned, since it reads the saved values from
            // it.
            GetAndApplySupportedResolutions();
        }

		public Resolution CurrentResolution { get; private set; }

		public Resolution HighestCompatibleResolution { get; private set; }

		public Resolution[] SupportedResolutions { get; private set; }

		public bool FullScreen { get; private set; }

		public void ApplyResolution(Resolution resolution)
        {
            // A resolution not in SupportedResolutions is logged and ignored, leaving both state
            // and saved data unchanged.
            if (!ResolutionSupported(resolution))
            {
                Debug.LogWarning($"[ResolutionService] - Could not find supported resolution for {resolution.width} x {resolution.height}.");
                return;
            }

            CurrentResolution = resolution;
            resolutionSaveData.Set(RESOLUTION_WIDTH_KEY, resolution.width);
            resolutionSaveData.Set(RESOLUTION_HEIGHT_KEY, resolution.height);
            localDataManager.Save(resolutionSaveData);
            // Passes the stored FullScreen flag, so changing resolution keeps the current window
            // mode.
            Screen.SetResolution(resolution.width, resolution.height, FullScreen);
        }

        public bool ResolutionSupported(Resolution resolution) { return SupportedResolutions.Contains(resolution); }

        public void SetFullScreen(bool fullScreen)
        {
            FullScreen = fullScreen;
            resolutionSaveData.Set(FULLSCREEN_KEY, FullScreen);
            localDataManager.Save(resolutionSaveData);
            Screen.fullScreen = FullScreen;
            // Reruns the lookup; the fullscreen value just saved is read back from the packet.
            GetAndApplySupportedResolutions();
        }

        private void GetAndApplySupportedResolutions()
        {
            SupportedResolutions = Screen.resolutions;
            // An empty resolutions array throws here.
            HighestCompatibleResolution = SupportedResolutions[SupportedResolutions.Length - 1];
            int width = resolutionSaveData.GetInt(RESOLUTION_WIDTH_KEY, HighestCompatibleResolution.width);
            int height = resolutionSaveData.GetInt(RESOLUTION_HEIGHT_KEY, HighestCompatibleResolution.height);
            FullScreen = resolutionSaveData.GetBool(FULLSCREEN_KEY, Screen.fullScreen);
            CurrentResolution = GetResolution(width, height);

            // Example: a saved 1280x720 on a 1920x1080 screen fails this test, so ApplyResolution
            // switches to it and saves it again.
            if (!Screen.currentResolution.Equals(CurrentResolution))
            {
                ApplyResolution(CurrentResolution);
            }
        }

        /// <summary>
        /// Compares width and height only and returns the first match. With no match it logs and
        /// falls back to the last entry.
        /// </summary>
        private Resolution GetResolution(int width, int height)
        {
			for (int i = 0; i < SupportedResolutions.Length; i++)
			{
                if(SupportedResolutions[i].width == width && SupportedResolutions[i].height == height)
                {
                    return SupportedResolutions[i];
                }
            }
            Debug.LogWarning($"[ResolutionService] - Could not find supported resolution for {width} x {height}. Returning. ({SupportedResolutions[SupportedResolutions.Length-1].width} x {SupportedResolutions[SupportedResolutions.Length - 1].height})");
            return SupportedResolutions[SupportedResolutions.Length - 1];
        }
	}
}
