using SwrveUnity.Helpers;

namespace SwrveUnity.Messaging
{
	//Decide if we want to intercept the swrve transaction
    public interface ISwrveInstallButtonListener
    {
        /// <summary>
        /// The returned bool decides whether the SDK's own handling of the store link is
        /// intercepted.
        /// </summary>
        bool OnAction(string appStoreUrl);
    }
}
