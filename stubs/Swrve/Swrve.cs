// Stand-in for the Swrve Unity SDK's listener interfaces and the types they name: the SDK is not available here. The example host plays its part for a message's custom button (its swrvebutton command hands the action to the listener in the Main scene); nothing shows messages or pushes.

namespace SwrveUnity
{
    /// <summary>The SDK hands push notifications to it; the interface adds nothing the game implements.</summary>
    public interface ISwrvePushNotificationListener
    {
    }

    /// <summary>An asset of a campaign the assets manager downloads.</summary>
    public class SwrveAssetsQueueItem
    {
    }
}

namespace SwrveUnity.Messaging
{
    /// <summary>One format (layout for a screen orientation) of an in-app message.</summary>
    public class SwrveMessageFormat
    {
    }

    /// <summary>Told when an in-app message is about to show, is showing and is dismissed.</summary>
    public interface ISwrveMessageListener
    {
        void OnShow(SwrveMessageFormat format);
        void OnShowing(SwrveMessageFormat format);
        void OnDismiss(SwrveMessageFormat format);
    }
}
