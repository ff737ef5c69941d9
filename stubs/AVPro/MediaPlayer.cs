// Stand-in for RenderHeads' AVPro Video MediaPlayer: no video can play here; it keeps the file it is told to open and whether it plays.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            RelativeToStreamingAssetsFolder,
        }

        public FileLocation Location { get; private set; }
        public string Path { get; private set; }

        public bool IsPlaying { get; private set; }

        /// <summary>Opens the file (nothing is decoded); with autoPlay it counts as playing.</summary>
        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            Location = location;
            Path = path;
            IsPlaying = autoPlay;
            return true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
