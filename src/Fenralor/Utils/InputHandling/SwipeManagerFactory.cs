/*
 * Builds the SwipeManager from services fetched from GlobalServiceLocator.Instance rather than
 * from the passed locator, and enables the high-precision OnGUI mouse path.
 */
namespace Fenralor.Utils.InputHandling {
    using Fenralor.Utils.Console;
    using Fenralor.Utils.Services;
    using Fenralor.Utils.Services.Internal;

    public class SwipeManagerFactory: IServiceFactory<SwipeManager> {
		public SwipeManager Construct (IServiceLocator serviceLocator) {
			var coroutineService = GlobalServiceLocator.Instance.Get<CoroutineService> ();
			var console = GlobalServiceLocator.Instance.Get<ConsoleService> ();
            var callbackService = GlobalServiceLocator.Instance.Get<UnityCallbackService> ();

            return new SwipeManager (coroutineService, console, callbackService, true);
		}
	}
}
