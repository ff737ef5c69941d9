/*
 * Implements the Swrve message listener interface with empty callbacks, so a message format being
 * shown, showing or dismissed triggers no game-side action.
 */
using SwrveUnity.Messaging;

namespace Game
{
    internal class CustomMessageListener : ISwrveMessageListener
    {
        public CustomMessageListener()
        {
        }

        public void OnShow(SwrveMessageFormat format)
        {
        }

        public void OnShowing(SwrveMessageFormat format)
        {
        }

        public void OnDismiss(SwrveMessageFormat format)
        {
        }
    }
}
