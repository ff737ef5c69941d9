namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Listener that can be registered by an app to receive
    /// capture overlay state change events.
    /// </summary>
    /// Callbacks for this class are invoked on the game's main thread.
    public interface CaptureOverlayStateListener
    {
        /// <summary>
        /// Called when the video overlay state has changed
        /// </summary>
        /// <param name="overlayState">the <code>VideoCaptureOverlayState</code> that has changed.</param>
        void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);

    }
}
