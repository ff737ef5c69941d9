/*
 * Serializable pair of a sprite and its source URL, set by the constructor or Unity serialization
 * and read through getters only.
 */
using UnityEngine;

namespace Fenralor.Utils.Downloads
{
	[System.Serializable]
	public class CachedWebImage
	{
		[SerializeField]
		private Sprite sprite = default(Sprite);
		[SerializeField]
		private string url = default(string);

		public Sprite Sprite
		{
			get { return sprite; }
		}

		public string URL
		{
			get { return url; }
		}

		public CachedWebImage(Sprite sprite, string url)
		{
			this.sprite = sprite;
			this.url = url;
		}
	}
}
