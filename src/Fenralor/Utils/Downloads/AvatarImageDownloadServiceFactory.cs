/*
 * Builds an AvatarImageDownloadService from the CoroutineService and AvatarImageDownloadLibrary
 * held by the service locator, so both must be resolvable when Construct runs.
 */
using Fenralor.Utils.Services;
using Fenralor.Utils.Services.Internal;

namespace Fenralor.Utils.Downloads
{
	public class AvatarImageDownloadServiceFactory : IServiceFactory<AvatarImageDownloadService>
	{
		public AvatarImageDownloadService Construct(IServiceLocator serviceLocator)
		{
			CoroutineService coroutineService = serviceLocator.Get<CoroutineService>();
			AvatarImageDownloadLibrary avatarImageDownloadLibrary = serviceLocator.Get<AvatarImageDownloadLibrary>();

			// The 10 is the timeout in seconds that the base service waits with WaitForSeconds.
			return new AvatarImageDownloadService(coroutineService, avatarImageDownloadLibrary, 10);
		}
	}
}
