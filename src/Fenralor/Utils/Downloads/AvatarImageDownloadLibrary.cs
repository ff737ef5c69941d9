/*
 * Empty ImageDownloadLibrary subclass that gives avatar image settings their own asset type.
 */
using UnityEngine;

namespace Fenralor.Utils.Downloads
{
	public class AvatarImageDownloadLibrary : ImageDownloadLibrary
	{
	}
}
