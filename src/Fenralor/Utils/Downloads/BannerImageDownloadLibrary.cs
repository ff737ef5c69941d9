/*
 * Empty ImageDownloadLibrary subclass that gives banner image settings their own asset type.
 */
using UnityEngine;

namespace Fenralor.Utils.Downloads
{
	public class BannerImageDownloadLibrary : ImageDownloadLibrary
	{
	}
}
