/*
 * Shows web images in UI Image components using a URL-keyed sprite cache, loading and failure
 * placeholders, and a timeout. LoadImage answers empty URLs and cache hits at once; otherwise it
 * shows the loading placeholder and queues a callback under the URL, starting a download coroutine
 * and a timeout coroutine only for the URL's first request. Whichever of the two ends first runs
 * ExecuteCallbacks, which empties the queue, so the other one notifies no one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.Downloads
{
	public class ImageDownloadService : IService
	{
		private CoroutineService coroutineService = default(CoroutineService);
		private Sprite loadingSprite = default(Sprite);
		private Color loadingColor = default(Color);
		private Sprite failedSprite = default(Sprite);
		private Color failedColor = default(Color);
		private float timeOutTime = default(float);

		/// <summary>
		/// Sprites by URL, seeded from the library's precached images and filled by successful
		/// downloads.
		/// </summary>
		private Dictionary<string, CachedWebImage> cachedImages = new Dictionary<string, CachedWebImage>();
		/// <summary>
		/// Callbacks waiting on each URL; a key being present means a download and timeout are
		/// already running for it.
		/// </summary>
		private Dictionary<string, List<ImageDownloaded>> pendingRequest = new Dictionary<string, List<ImageDownloaded>>();

		public delegate void ImageDownloaded(bool success, string error, Sprite sprite);

		public ImageDownloadService(CoroutineService coroutineService, ImageDownloadLibrary imageDownloadLibrary, float timeOutTime)
		{
			this.coroutineService = coroutineService;
			this.loadingSprite = imageDownloadLibrary.LoadingSprite;
			this.loadingColor = imageDownloadLibrary.LoadingColor;
			this.failedSprite = imageDownloadLibrary.FailedSprite;
			this.failedColor = imageDownloadLibrary.FailedColor;
			this.timeOutTime = timeOutTime;

			// A URL repeated among the precached images keeps its last entry, because CacheSprite
			// replaces existing keys.
			foreach (CachedWebImage webImage in imageDownloadLibrary.PrecachedImages)
			{
				CacheSprite(webImage.URL, webImage.Sprite);
			}
		}

		public void LoadImage(Image targetImageContainer, string url, Action imageSetCallback = null)
		{
			if (imageSetCallback == null) imageSetCallback = () => { };

			// A null or empty URL shows the failure placeholder at once and starts no download.
			if (String.IsNullOrEmpty(url))
			{
				targetImageContainer.enabled = true;
				targetImageContainer.sprite = failedSprite;
				targetImageContainer.color = failedColor;
				imageSetCallback();
				return;
			}

			Sprite cached = GetCachedSprite(url);
			if (cached != null)
			{
				targetImageContainer.enabled = true;
				targetImageContainer.sprite = cached;
				targetImageContainer.color = Color.white;
				imageSetCallback();
				return;
			}

			ImageDownloaded imageDownloaded = delegate (bool success, string error, Sprite sprite)
			{
				if (success)
				{
					// Unity's bool conversion is false for a destroyed Image, so a container
					// destroyed during the download is skipped and its callback is not run.
					if (targetImageContainer)
					{
						targetImageContainer.enabled = true;
						targetImageContainer.sprite = sprite;
						targetImageContainer.color = Color.white;
						imageSetCallback();
					}
				}
				else
				{
					if (targetImageContainer)
					{
						targetImageContainer.sprite = failedSprite;
						targetImageContainer.color = failedColor;
						targetImageContainer.enabled = true;
						imageSetCallback();
					}
				}
			};

			// The loading placeholder is set and the callback runs now, so on a download path the
			// callback runs twice: once for the placeholder and once for the result.
			targetImageContainer.enabled = true;
			targetImageContainer.sprite = loadingSprite;
			targetImageContainer.color = loadingColor;
			imageSetCallback();

			// A later request for a URL already downloading only joins the queue; for example,
			// three Images asking for one URL share one download and get three callbacks.
			if (pendingRequest.ContainsKey(url))
			{
				pendingRequest[url].Add(imageDownloaded);
			}
			else
			{
				pendingRequest.Add(url, new List<ImageDownloaded>());
				pendingRequest[url].Add(imageDownloaded);

				// The same context object is given to both coroutines and is passed to StopContext
				// when either one finishes.
				var context = new object();
				IEnumerator downloadRoutine = DownloadImage(url, targetImageContainer, context);
				IEnumerator timeOutRoutine = TimeOut(timeOutTime, url, targetImageContainer, context);

				coroutineService.StartCoroutine(downloadRoutine, context, "Load image: " + url);
				coroutineService.StartCoroutine(timeOutRoutine, context, "Load image timeout : " + url);
			}
		}

		public void CacheImage(string url, Sprite image)
		{
			var webImage = new CachedWebImage(image, url);
			if (cachedImages.ContainsKey(url))
				cachedImages[url] = webImage;
			else
				cachedImages.Add(url, webImage);
		}

		public void ClearCache()
		{
			cachedImages.Clear();
		}

		/// <summary>
		/// After the wait, measured in scaled game time, it reports failure with "Timed Out",
		/// unless the download has already emptied the URL's queue.
		/// </summary>
		private IEnumerator TimeOut(float _timeOutTime, string url, Image targetImageContainer, object context)
		{
			yield return new WaitForSeconds(_timeOutTime);

			ExecuteCallbacks(url, false, "Timed Out");
			coroutineService.StopContext(context);
		}

		private IEnumerator TimeOut(float _timeOutTime, string url, RawImage targetImageContainer, Image loadingImageContainer, object context)
		{
			yield return new WaitForSeconds(_timeOutTime);

			ExecuteCallbacks(url, false, "Timed Out");
			coroutineService.StopContext(context);
		}

		private IEnumerator DownloadImage(string url, Image targetImageContainer, object context)
		{
			bool success = false;
			string error = null;

			WWW request = new WWW(url);

			yield return request;

			if (!String.IsNullOrEmpty(request.error))
			{
				error = request.error;
			}
			else
			{
				// Uses the whole texture with a bottom-left pivot at 100 pixels per unit; for
				// example, a 256x128 texture becomes a sprite 2.56 by 1.28 units.
				Sprite sprite = Sprite.Create(request.texture, new Rect(0, 0, request.texture.width, request.texture.height), new Vector2(0, 0), 100.0f);
				CacheSprite(url, sprite);
				success = true;
			}

			ExecuteCallbacks(url, success, error);
			coroutineService.StopContext(context);
		}

		private IEnumerator DownloadImage(string url, RawImage targetImageContainer, Image loadingImageContainer, object context)
		{
			bool success = false;
			string error = null;

			WWW request = new WWW(url);

			yield return request;

			if (!String.IsNullOrEmpty(request.error))
			{
				error = request.error;
			}
			else
			{
				Sprite sprite = Sprite.Create(request.texture, new Rect(0, 0, request.texture.width, request.texture.height), new Vector2(0, 0), 100.0f);
				CacheSprite(url, sprite);
				success = true;
			}

			ExecuteCallbacks(url, success, error);
			coroutineService.StopContext(context);
		}

		/// <summary>
		/// Replaces any existing entry for the URL, with the same result as CacheImage.
		/// </summary>
		private void CacheSprite(string url, Sprite sprite)
		{
			if (cachedImages.ContainsKey(url))
			{
				cachedImages.Remove(url);
			}

			CachedWebImage webImage = new CachedWebImage(sprite, url);
			cachedImages.Add(url, webImage);
		}

		private Sprite GetCachedSprite(string url)
		{
			if (cachedImages.ContainsKey(url))
			{
				return cachedImages[url].Sprite;
			}

			return null;
		}

		/// <summary>
		/// The queue is copied and removed before any callback runs, so a callback that calls
		/// LoadImage for the same URL starts or joins a fresh request. Each callback gets the
		/// cached sprite, which after a failure is null unless the URL was cached earlier.
		/// </summary>
		private void ExecuteCallbacks(string url, bool success, string error)
		{
			if (pendingRequest.ContainsKey(url))
			{
				List<ImageDownloaded> callbacks = new List<ImageDownloaded>(pendingRequest[url]);
				pendingRequest.Remove(url);

				foreach (ImageDownloaded callback in callbacks)
				{
					if (callback != null)
					{
						callback(success, error, GetCachedSprite(url));
					}
				}
			}
		}
	}
}
