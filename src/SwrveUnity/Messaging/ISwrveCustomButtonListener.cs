/*
 * Receives the action string of a custom message button.
 */
namespace SwrveUnity.Messaging
{
    public interface ISwrveCustomButtonListener
    {
        void OnAction(string customAction);
    }
}
