using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Settings
{
	/// <summary>
	/// The chosen graphics quality. It is the engine's quality level (the presets are in the order of
	/// GraphicsMode), kept in the player prefs, and each change is told on the global events.
	/// </summary>
	public class GraphicsSettingsService : IService
	{
		private const string PREFS_KEY = "GraphicsMode";

		private GlobalEvents globalEvents;

		public void InjectDependencies(GlobalEvents globalEvents)
		{
			this.globalEvents = globalEvents;
			// Until a choice is kept, the engine's own quality level stands.
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(PREFS_KEY, QualitySettings.GetQualityLevel()), true);
		}

		public GraphicsMode CurrentSetting
		{
			get { return (GraphicsMode)QualitySettings.GetQualityLevel(); }
			set
			{
				if (value == CurrentSetting)
				{
					return;
				}
				QualitySettings.SetQualityLevel((int)value, true);
				PlayerPrefs.SetInt(PREFS_KEY, (int)value);
				globalEvents.Invoke(new GraphicsSettingsChangedEvent(value));
			}
		}
	}

	public class GraphicsSettingsChangedEvent : IEvent
	{
		public GraphicsSettingsChangedEvent(GraphicsMode mode)
		{
			Mode = mode;
		}

		public GraphicsMode Mode { get; private set; }
	}
}
