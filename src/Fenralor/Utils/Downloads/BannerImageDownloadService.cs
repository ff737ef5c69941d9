/*
 * Banner image download service that only forwards its constructor arguments to
 * ImageDownloadService and adds no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.Downloads
{
	public class BannerImageDownloadService : ImageDownloadService
	{
		public BannerImageDownloadService (CoroutineService coroutineService, ImageDownloadLibrary imageDownloadLibrary, float timeOutTime) :
			base(coroutineService, imageDownloadLibrary, timeOutTime)
		{

		}
	}
}
