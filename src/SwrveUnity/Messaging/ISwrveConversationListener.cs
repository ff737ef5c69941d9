/*
 * Notified when a conversation is shown and when it is dismissed.
 */
namespace SwrveUnity.Messaging
{
    public interface ISwrveConversationListener
    {
        void OnShow();
        void OnDismiss();
    }
}
