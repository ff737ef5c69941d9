/*
 * Holds the CDN locations for images and fonts and the set of assets already on disk. It downloads
 * a queue of assets as a coroutine, then calls back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils;
using Fenralor.Utils.Injection;

namespace SwrveUnity
{
    public interface ISwrveAssetsManager
    {
        string CdnImages { get; set; }
        string CdnFonts { get; set; }
        HashSet<string> AssetsOnDisk { get; set; }
        IEnumerator DownloadAssets(HashSet<SwrveAssetsQueueItem> assetsQueue, Action callBack);
    }
}
