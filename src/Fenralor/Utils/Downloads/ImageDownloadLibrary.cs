/*
 * ScriptableObject asset holding the loading and failure placeholder sprites and tints, plus
 * sprite and URL pairs that a download service copies into its cache when it is built.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Downloads
{
	public abstract class ImageDownloadLibrary : ScriptableObject, IService
	{
		[SerializeField]
		private Sprite loadingSprite = default(Sprite);
		[SerializeField]
		private Color loadingColor = default(Color);
		[SerializeField]
		private Sprite failedSprite = default(Sprite);
		[SerializeField]
		private Color failedColor = default(Color);
		/// <summary>
		/// Starts as an empty array rather than null.
		/// </summary>
		[SerializeField]
		private CachedWebImage[] precachedImages = new CachedWebImage[0];

		public CachedWebImage[] PrecachedImages { get { return precachedImages; } }
		public Sprite LoadingSprite { get { return loadingSprite; } }
		public Color LoadingColor { get { return loadingColor; } }
		public Sprite FailedSprite { get { return failedSprite; } }
		public Color FailedColor { get { return failedColor; } }
	}
}
