using System;

namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Interface for a video client.
    /// </summary>
    public interface IVideoClient {

        /// <summary>
        /// Gets the video capture capabilities of the current connected client.
        /// </summary>
        /// <param name="callback">Callback invoked when the video client returns.</param>
        void GetCaptureCapabilities(Action<ResponseStatus, VideoCapabilities> callback);
        /* ResponseStatus values:
        A successful call will return VideoCaptureStatus.Success.
        Other possible values include VideoCaptureStatus.AuthenticationError or VideoCaptureStatus.InternalError.
        */

        /// <summary>
        /// Shows the capture overlay UI.
        /// </summary>
        void ShowCaptureOverlay();

        /// <summary>
        /// Gets the current video capture state.
        /// </summary>
        /// <param name="callback">Callback invoked when the video client returns.</param>
        void GetCaptureState(Action<ResponseStatus, VideoCaptureState> callback);
        /* ResponseStatus values:
        A successful call will return VideoCaptureStatus.Success.
        Other possible values include VideoCaptureStatus.AuthenticationError or VideoCaptureStatus.InternalError.
        */

        /// <summary>
        /// Determines whether the specified video capture mode is capturing.
        /// </summary>
        /// <param name="captureMode">Video capture mode to verify.</param>
        /// <param name="callback">Callback invoked when the video client returns.</param>
        void IsCaptureAvailable(VideoCaptureMode captureMode, Action<ResponseStatus, bool> callback);
        /* ResponseStatus values:
        A successful call will return VideoCaptureStatus.Success.
        Other possible values include VideoCaptureStatus.AuthenticationError or VideoCaptureStatus.InternalError.
        */

        /// <summary>
        /// Determines whether video client supports capturing.
        /// </summary>
        /// <returns><c>true</c> if video capthring is supported; otherwise, <c>false</c>.</returns>
        bool IsCaptureSupported();

        /// <summary>
        /// Register a data overlay state changed listener.
        /// </summary>
        /// <param name="listener">Listener to call when overlay state changes.</param>
        void RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener listener);

        /// <summary>
        /// Unregister the data overlay state changed listener.
        /// </summary>
        void UnregisterCaptureOverlayStateChangedListener();
    }

}
