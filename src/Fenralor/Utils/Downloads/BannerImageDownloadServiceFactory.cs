/*
 * Builds a BannerImageDownloadService from the CoroutineService and BannerImageDownloadLibrary
 * held by the service locator, so both must be resolvable when Construct runs.
 */
using Fenralor.Utils.Services;
using Fenralor.Utils.Services.Internal;

namespace Fenralor.Utils.Downloads
{
	public class BannerImageDownloadServiceFactory : IServiceFactory<BannerImageDownloadService>
	{
		public BannerImageDownloadService Construct(IServiceLocator serviceLocator)
		{
			CoroutineService coroutineService = serviceLocator.Get<CoroutineService>();
			BannerImageDownloadLibrary bannerImageDownloadLibrary = serviceLocator.Get<BannerImageDownloadLibrary>();

			// The 10 is the timeout in seconds that the base service waits with WaitForSeconds.
			return new BannerImageDownloadService(coroutineService, bannerImageDownloadLibrary, 10);
		}
	}
}
