/*
 * Avatar image download service that passes its dependencies to ImageDownloadService and adds
 * LoadAvatar, which calls LoadImage with no completion callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.Downloads
{
	public class AvatarImageDownloadService : ImageDownloadService
	{
		public AvatarImageDownloadService (CoroutineService coroutineService, ImageDownloadLibrary imageDownloadLibrary, float timeOutTime) :
			base(coroutineService, imageDownloadLibrary, timeOutTime)
		{

		}

		public void LoadAvatar(Image targetImageContainer, string url)
		{
			LoadImage(targetImageContainer, url);
		}
	}
}
