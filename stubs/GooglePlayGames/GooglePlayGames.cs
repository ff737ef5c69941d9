// Stand-in for the Google Play Games plugin's types that its interfaces in src/GooglePlayGames name: the plugin is not available here and no job calls these interfaces, so the types only let them compile.
namespace GooglePlayGames.BasicApi
{
    /// <summary>The status of a video client call.</summary>
    public enum ResponseStatus
    {
        Success,
        AuthenticationError,
        InternalError
    }

    /// <summary>What video capture the client supports.</summary>
    public class VideoCapabilities
    {
    }

    /// <summary>The client's current video capture.</summary>
    public class VideoCaptureState
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>A nearby endpoint found by discovery.</summary>
    public struct EndpointDetails
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>The metadata changes committed with a saved game.</summary>
    public struct SavedGameMetadataUpdate
    {
    }
}
