namespace RenderHeads.Media.AVProVideo
{
	/* Generic enums, etc */
	#region Enums

	// Where the alpha packing is positioned within a video frame
    public enum AlphaPacking
    {
		/// <summary>
		/// None is zero and the default, meaning no alpha packing in the frame.
		/// </summary>
		None,
		TopBottom,
		LeftRight,
    }

	// Describes any runtime errors that are encountered
	public enum ErrorCode
	{
		None,

		/// <summary>
		/// Codes are grouped by hundreds: 100 for loading and 200 for decoding.
		/// </summary>
		LoadFailed				= 100,

		DecodeFailed			= 200,
	}

	// The orientation GameObject that the video is attached to
	public enum Orientation
    {
		Landscape,
		LandscapeFlipped,
		Portrait,
		PortraitFlipped,
    }

	// Where the stereo packing is positioned within a video frame
	public enum StereoPacking
	{
		None,
		TopBottom,
		LeftRight,
		CustomUV,
	}

	#endregion

	#region Interfaces

	// Common interface for media player instance
	public interface IMediaPlayer
	{
		void OnEnable();
		void Update();
		void Render();
	}

	// Common interface for media producer instance, i.e. anything which can be used via MediaPlayer.TextureProducer
	public interface IMediaProducer
	{
		int GetTextureCount();
		/// <summary>
		/// The index defaults to zero, the first texture.
		/// </summary>
		UnityEngine.Texture GetTexture(int index = 0);
		int GetTextureFrameCount();
		long GetTextureTimeStamp();
		bool RequiresVerticalFlip();
	}

	// Common interface for subtitle support
	public interface IMediaSubtitles
	{
		/// <summary>
		/// Takes SRT text as a string and returns a bool.
		/// </summary>
		bool LoadSubtitlesSRT(string data);
		int GetSubtitleIndex();
		string GetSubtitleText();
	}

	#endregion
}
