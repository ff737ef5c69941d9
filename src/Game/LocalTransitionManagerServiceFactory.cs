/*
 * Builds the local transition service, handing it the coroutine service taken from the given
 * locator.
 */
namespace Game
{
	using Fenralor.Utils;
	using Fenralor.Utils.Services;

	public class LocalTransitionManagerServiceFactory : IServiceFactory<LocalTransitionManagerService>
	{
		public LocalTransitionManagerService Construct(IServiceLocator serviceLocator)
		{
			return new LocalTransitionManagerService(serviceLocator.Get<ICoroutineService>());
		}
	}
}
