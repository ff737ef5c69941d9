/*
 * A game debug menu drawn with Unity's immediate-mode GUI through its base class. DrawContent
 * draws the page that matches currentState. Buttons on the root page move to the other pages, and
 * each page's Exit button returns to ROOT. The constructor subscribes a threaded log handler that
 * keeps the newest 25 entries under a lock; DrawLogs copies that list before drawing it. The other
 * pages act through services from GlobalServiceLocator: ads, input scheme, mission objectives,
 * graphics settings and log tag filters. The static ShowFPS flag, toggled on the quality page, is
 * read by FPSMeter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils;
using Fenralor.Utils.Ads;
using Fenralor.Utils.Data;
using Fenralor.Utils.DebugMenu;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;
using Fenralor.Utils.Settings;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Game
{
	/// <summary>
	/// Simple debug menu for game specific commands such as unlocking missions, switching input, testing ads, changing quality settings and viewing logs
	/// </summary>
	public class GameDebugMenuService : DebugMenuBaseGUIService
	{
		#region LogData
		/// <summary>
		/// One captured log entry; its stack-trace toggle keeps its state across frames because the
		/// same object stays in logList.
		/// </summary>
		private class LogData
		{
			private bool showStackTrace = false;

			public readonly string stackTrace;

			public readonly string Message;

			public readonly LogType LogType;

			public LogData(string condition, string stackTrace, LogType logType)
			{
				// Text longer than 65535 characters is cut to its first 65515 and "..." is added,
				// so a 70000-character trace is stored as 65518 characters.
				if (stackTrace.Length > 65535)
				{
					stackTrace = stackTrace.Substring(0, 65515);
					stackTrace += "...";
				}
				if (condition.Length > 65535)
				{
					condition = condition.Substring(0, 65515);
					condition += "...";
				}
				Message = condition;
				this.stackTrace = stackTrace;
				LogType = logType;
			}

			public bool ShowStackTrace
			{
				get
				{
					return showStackTrace;
				}
			}

			/// <summary>
			/// Get the message of the log.
			/// </summary>
			public override string ToString()
			{
				return Message;
			}

			/// <summary>
			/// Warnings and errors are tinted, and the colour is reset to white so later controls
			/// are not tinted; Log, Exception and Assert entries all take the default "Log : "
			/// label.
			/// </summary>
			public void Draw()
			{
				GUILayout.BeginVertical();
				GUILayout.BeginHorizontal("box");
				switch (LogType)
				{
					case LogType.Warning:
						GUI.color = Color.yellow;
						GUILayout.Label("Warning : "); GUILayout.Label(Message);
						GUI.color = Color.white;
						break;
					case LogType.Error:
						GUI.color = Color.red;
						GUILayout.Label("Error : "); GUILayout.Label(Message);
						GUI.color = Color.white;
						break;
					default:
						GUILayout.Label("Log : "); GUILayout.Label(Message);
						break;
				}

				// The toggle's return value is written back, which is how the expanded state
				// survives to the next GUI pass.
				showStackTrace = GUILayout.Toggle(showStackTrace, string.Empty);
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal("box");

				if (showStackTrace)
				{
					GUILayout.Label(stackTrace);
				}

				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
			}
		}
		#endregion

		private enum MenuStates
		{
			UNLOCK,
			ROOT,
			SOCIAL,
			IAP,
			LOGS,
			LOG_FILTERING,
			QUALITY,
			ADS,
			NOTIFICATIONS,
			INPUT,
		}

		/// <summary>
		/// Read each repaint by FPSMeter to decide whether to draw the frame rate.
		/// </summary>
		public static bool ShowFPS;

		/// <summary>
		/// Static and created on the first "Give review" click, so later clicks reuse the same
		/// empty callback.
		/// </summary>
		private static RateAppService.AppRatedHandler appRatedCallback;

		private MenuStates currentState = MenuStates.ROOT;

		private List<LogData> logList = new List<LogData>();

		private bool showErrors = true;
		private bool showWarnings = true;
		private bool showLogs = true;

		/// <summary>
		/// The status dictionaries gain entries for whichever zone is selected, including this
		/// initial value, the first time the ads page draws it.
		/// </summary>
		private string selectedAdZone = "NONE";
		private Dictionary<string, string> adZoneStatus = new Dictionary<string, string>();
		private Dictionary<string, string> adZoneShowResult = new Dictionary<string, string>();
		/// <summary>
		/// While either flag is true, the ads page disables its controls; the ad callbacks set them
		/// back to false.
		/// </summary>
		private bool isFetching;
		private bool isShowing;

		/// <summary>
		/// Removing before adding leaves at most one subscription of this instance's Update on the
		/// service.
		/// </summary>
		public GameDebugMenuService(UnityCallbackService unityCallbackService) : base(unityCallbackService)
		{
			unityCallbackService.UpdateEvent -= Update;
			unityCallbackService.UpdateEvent += Update;
			// This event can fire off the main thread, which is why both the handler and DrawLogs
			// lock logList.
			Application.logMessageReceivedThreaded += OnLogMessageReceivedThreaded;
		}

		/// <summary>
		/// For each tutorial mission, marks incomplete CompleteMissionObjective entries as
		/// completed and saves that mission's collection; non-tutorial missions are skipped. It is
		/// static, so it can be called without a menu instance.
		/// </summary>
		public static void CompleteFTUEMainObjectives()
		{
			MissionObjectiveService objectiveManager = GlobalServiceLocator.Instance.Get<MissionObjectiveService>();
			MissionDatabase missions = GlobalServiceLocator.Instance.Get<MissionDatabase>();
			foreach (MissionDatabase.MissionData missionData in missions.GetMissions())
			{
				if (missionData.Specification.PartOfTutorial == false)
				{
					continue;
				}

				IObjectiveCollection objectiveCollection = objectiveManager.GetCollection(missionData.MissionIdentifier);
				foreach (Objective objective in objectiveCollection.CurrentObjectives)
				{
					if (objective is CompleteMissionObjective && !objective.Completed)
					{
						((CompleteMissionObjective)objective).SetCompleted();
					}
				}
				// Saved once per tutorial mission, even when none of its objectives changed.
				objectiveCollection.Save();
			}
		}

		/// <summary>
		/// The newest entry goes to index 0, and the tail is trimmed afterwards; inserting a 26th
		/// entry drops the oldest one, at index 25.
		/// </summary>
		private void OnLogMessageReceivedThreaded(string condition, string stackTrace, LogType type)
		{
			lock (logList)
			{
				logList.Insert(0, new LogData(condition, stackTrace, type));
				// Clamps list count to 25, it will jam the device if we don't.
				if (logList.Count > 25)
				{
					logList.RemoveRange(25, logList.Count - 25);
				}
			}
		}

		private void Update()
		{
		}

		protected override void DrawContent()
		{
			switch (currentState)
			{
				case MenuStates.ROOT:
					DrawRoot();
					break;
				case MenuStates.SOCIAL:
					DrawSocial();
					break;
				case MenuStates.UNLOCK:
					DrawUnlocks();
					break;
				case MenuStates.LOGS:
					DrawLogs();
					break;
				case MenuStates.LOG_FILTERING:
					DrawLogFiltering();
					break;
				case MenuStates.QUALITY:
					DrawQualitySettings();
					break;
				case MenuStates.ADS:
					DrawAds();
					break;
				case MenuStates.NOTIFICATIONS:
					DrawNotifications();
					break;
				case MenuStates.INPUT:
					DrawInput();
					break;
			}
		}

		/// <summary>
		/// Draws the new page straight away, in the same GUI pass as the page that was clicked. The
		/// Exit buttons instead assign currentState directly, so their change shows on the next
		/// pass.
		/// </summary>
		private void SetState(MenuStates state)
		{
			currentState = state;
			// Redraw to fix some GUI issues
			DrawContent();
		}

		private void DrawRoot()
		{
			if (Button("Unlock"))
			{
				SetState(MenuStates.UNLOCK);
			}
			if (Button("Input"))
			{
				SetState(MenuStates.INPUT);
			}
			if(Button("Social"))
			{
				SetState(MenuStates.SOCIAL);
			}
			if(Button("Quality"))
			{
				SetState(MenuStates.QUALITY);
			}
			if(Button("Ads"))
			{
				SetState(MenuStates.ADS);
			}
			if (Button("Notifications"))
			{
				SetState(MenuStates.NOTIFICATIONS);
			}
			if (Button("Complete FTUE objectives"))
			{
				CompleteFTUEMainObjectives();
			}
			// The rating callback ignores its result.
			if (Button("Give review"))
			{
				RateAppService rateAppService = GlobalServiceLocator.Instance.Get<RateAppService>();

				if (appRatedCallback == null)
				{
					appRatedCallback = delegate (bool didReview)
					{
					};
				}

				rateAppService.RateApp(appRatedCallback);
			}
			if (Button("Log Filtering"))
			{
				SetState(MenuStates.LOG_FILTERING);
			}
			if (Button("Logs"))
			{
				SetState(MenuStates.LOGS);
			}
			if (Button("Throw exception (crash test)"))
			{
				// Thrown from the GUI code to exercise the game's crash handling.
				throw new InvalidOperationException("Totally broke the game!");
			}
		}

		/// <summary>
		/// Uses Unity's Social API; the authentication result is ignored, and the page shows the
		/// logged-in state on a later pass once the local user reports authenticated.
		/// </summary>
		private void DrawSocial()
		{
			if(!Social.Active.localUser.authenticated)
			{
				if(Button("Login with : " + Social.Active.localUser.userName))
				{
					Social.Active.localUser.Authenticate(delegate (bool success, string arg2)
					{
					});
				}
			}
			else
			{
				BeginCategory("Logged in with : " + Social.Active.localUser.userName);
				EndCategory();
			}

			if(Button("Exit"))
			{
				currentState = MenuStates.ROOT;
			}
		}

		private void DrawAds()
		{
			// Disables every control on the page while a fetch or show is pending; this is reset
			// to true at the end of the method.
			GUI.enabled = !(isFetching || isShowing);
			CenteredLabel("Selected Ad Zone: " + selectedAdZone);
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				var adZoneTypes = AdZones.GetAvailableTypes().ToArray();
				foreach (var adZoneType in adZoneTypes)
				{
					if (GUILayout.Button(adZoneType))
					{
						selectedAdZone = adZoneType;
					}
				}
				// Adds default entries for the selected zone so the dictionary lookups below
				// always find a key.
				if (!adZoneStatus.ContainsKey(selectedAdZone))
				{
					adZoneStatus.Add(selectedAdZone, "unknown");
				}
				if (!adZoneShowResult.ContainsKey(selectedAdZone))
				{
					adZoneShowResult.Add(selectedAdZone, "Not shown yet");
				}
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginVertical();
			GUILayout.Space(20);
			GUILayout.EndVertical();

			CenteredLabel(selectedAdZone + " is available: " + adZoneStatus[selectedAdZone]);

			// While fetching, the label reads, for example, "Fetching ad for X...".
			if (Button("Fetch " + (!isFetching ? string.Empty : "ing") + " ad for " + selectedAdZone + (!isFetching ? string.Empty : "...")))
			{
				adZoneStatus[selectedAdZone] = "fetching...";
				GlobalServiceLocator.Instance.Get<AdService>().CheckIsInterstitialAvailable((success, provider) => {
					adZoneStatus[selectedAdZone] = success ? "true" : "false";
					isFetching = false;
				}, selectedAdZone);
			}

			GUILayout.BeginVertical();
			GUILayout.Space(20);
			GUILayout.EndVertical();

			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();

				// A copy of buttonStyle with word wrap, so the multi-line show result wraps
				// without changing the shared style.
				var wordWrapStyle = new GUIStyle(buttonStyle);
				wordWrapStyle.wordWrap = true;

				GUILayout.Label("Last show result for " + selectedAdZone + ": \n" + adZoneShowResult[selectedAdZone], wordWrapStyle);

				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();

			if (Button("Show " + (!isShowing ? string.Empty : "ing") + " ad for " + selectedAdZone + (!isShowing ? string.Empty : "...")))
			{
				// Captures the zone, so the result is stored under the zone that was shown even if
				// the selection changes before the callback runs.
				var shownAdZone = selectedAdZone;
				GlobalServiceLocator.Instance.Get<AdService>().ShowInterstitial((finishedWatching, wasAdShown, wasClicked, wasRewardedAd, provider) =>
				{
					adZoneShowResult[shownAdZone] = "finishedWatching: " + finishedWatching + "\nwasAdShown: " + wasAdShown + "\nwasClicked: " + wasClicked + "\nwasRewardedAd: " + wasRewardedAd;
					isShowing = false;
				}, selectedAdZone);
			}

			GUILayout.BeginVertical();
			GUILayout.Space(20);
			GUILayout.EndVertical();

			if (Button("Exit"))
			{
				currentState = MenuStates.ROOT;
			}

			GUI.enabled = true;
		}

		/// <summary>
		/// Switches between the Mouse and Swipe schemes and then asks ValidateInputService to
		/// reevaluate input. For any other scheme, only Exit is shown.
		/// </summary>
		private void DrawInput()
		{
			InputSchemeService inputSchemeService = GlobalServiceLocator.Instance.Get<InputSchemeService>();
			InputSchemeService.InputScheme currentInputScheme = inputSchemeService.CurrentInputScheme;

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (currentInputScheme == InputSchemeService.InputScheme.Mouse)
			{
				GUILayout.BeginVertical();
				if (Button("Swipe"))
				{
					inputSchemeService.SetInputScheme(InputSchemeService.InputScheme.Swipe);
					GlobalServiceLocator.Instance.Get<ValidateInputService>().ReevaluateInput();
				}
				GUILayout.EndVertical();
			}
			else if(currentInputScheme == InputSchemeService.InputScheme.Swipe)
			{
				if (Button("Click"))
				{
					inputSchemeService.SetInputScheme(InputSchemeService.InputScheme.Mouse);
					GlobalServiceLocator.Instance.Get<ValidateInputService>().ReevaluateInput();
				}
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			if(Button("Exit"))
			{
				currentState = MenuStates.ROOT;
			}
		}

		private void DrawNotifications()
		{
			
		}

		/// <summary>
		/// Force-completes every CompleteMissionObjective in every mission, whether or not it is a
		/// tutorial mission or already completed, then saves once through LocalDataManager.
		/// </summary>
		private void DrawUnlocks()
		{
			if(Button("Unlock all missions"))
			{
				foreach(IMissionData missionData in GlobalServiceLocator.Instance.Get<MissionDatabase>().Missions)
				{
					IObjectiveCollection missionObjectives = GlobalServiceLocator.Instance.Get<MissionObjectiveService>().GetCollection(missionData.MissionIdentifier);

					foreach(Objective objective in missionObjectives.CurrentObjectives)
					{
						if(objective is CompleteMissionObjective)
						{
							objective.ForceComplete();
						}
					}
				}

				GlobalServiceLocator.Instance.Get<LocalDataManager>().Save();
			}
			if(Button("Exit"))
			{
				currentState = MenuStates.ROOT;
			}
		}

		private void DrawLogs()
		{
			if (Button("Exit"))
			{
				currentState = MenuStates.ROOT;
			}

			GUILayout.BeginHorizontal("box");
			showLogs = GUILayout.Toggle(showLogs, "Logs");
			showWarnings = GUILayout.Toggle(showWarnings, "Warnings");
			showErrors = GUILayout.Toggle(showErrors, "Errors");
			GUILayout.EndHorizontal();

			// Drawing from a copy keeps the lock short and stops the log thread from changing the
			// list during the loop.
			List<LogData> tempList;
			lock (logList)
			{
				tempList = new List<LogData>(logList);
			}
			foreach (LogData data in tempList)
			{
				// Exception and Assert entries are shown or hidden by the Errors toggle.
				if ((data.LogType == LogType.Log && showLogs) ||
					(data.LogType == LogType.Warning && showWarnings) ||
					((data.LogType == LogType.Error || data.LogType == LogType.Exception || data.LogType == LogType.Assert) && showErrors))
				{
					data.Draw();
				}
			}
		}

		/// <summary>
		/// Each tag's button is green when the tag is in the logger filter and red when it is not,
		/// and clicking it flips that membership.
		/// </summary>
		private void DrawLogFiltering()
		{
			if (Button("Enable All"))
			{
				foreach (string type in LogTag.GetAvailableTypes())
				{
					Logger.AddTagToFilter(type);
				}
			}
			if (Button("Disable All"))
			{
				foreach (string type in LogTag.GetAvailableTypes())
				{
					Logger.RemoveTagFromFilter(type);
				}
			}
			foreach (string type in LogTag.GetAvailableTypes())
			{
				if (Button(type, TextColor(Logger.CheckFilterContains(type)), true, 5f))
				{
					if (Logger.CheckFilterContains(type) == true)
					{
						Logger.RemoveTagFromFilter(type);
					}
					else
					{
						Logger.AddTagToFilter(type);
					}
				}
			}

			if (Button("Exit"))
			{
				currentState = MenuStates.ROOT;
			}
		}

		private void DrawQualitySettings()
		{
			var graphicsSettingsService = GlobalServiceLocator.Instance.Get<GraphicsSettingsService>();
			// The setting is stepped as an int. "<" is disabled at 0 and ">" at 4, so a click
			// moves one step within that range.
			var currentQuality = (int)graphicsSettingsService.CurrentSetting;

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUI.enabled = currentQuality > 0;
			if (GUILayout.Button("<", buttonStyle))
			{
				var newSetting = (GraphicsMode)(currentQuality - 1);
				graphicsSettingsService.CurrentSetting = newSetting;
			}
			GUI.enabled = true;
			GUILayout.Space(10);
			GUILayout.Label("Quality: " + graphicsSettingsService.CurrentSetting, buttonStyle, GUILayout.Width(200));
			GUILayout.Space(10);
			GUI.enabled = currentQuality < 4;
			if (GUILayout.Button(">", buttonStyle))
			{
				var newSetting = (GraphicsMode)(currentQuality + 1);
				graphicsSettingsService.CurrentSetting = newSetting;
			}
			GUI.enabled = true;
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Target frame rate moves in steps of 10, with "<" disabled at 10 or below and ">" at
			// 100 or above. From 60, "<" gives 50; from -1, only ">" is enabled and it gives 9.
			GUI.enabled = Application.targetFrameRate > 10;
			if (GUILayout.Button("<", buttonStyle))
			{
				Application.targetFrameRate -= 10;
			}
			GUI.enabled = true;
			GUILayout.Space(10);
			GUILayout.Label("Target Framerate: " + Application.targetFrameRate, buttonStyle, GUILayout.Width(200));
			GUILayout.Space(10);
			GUI.enabled = Application.targetFrameRate < 100;
			if (GUILayout.Button(">", buttonStyle))
			{
				Application.targetFrameRate += 10;
			}
			GUI.enabled = true;
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			CenteredLabel("Resolution: " + Screen.width + "x" + Screen.height);
			// A masterTextureLimit of 1 means textures are used at half resolution.
			CenteredLabel("Texture Quality Halved: " + (QualitySettings.masterTextureLimit == 1));
			CenteredLabel("Anti-Aliasing: " + QualitySettings.antiAliasing);
			CenteredLabel("Anisotopric Filtering: " + QualitySettings.anisotropicFiltering);
			CenteredLabel("Shadow Quality: " + QualitySettings.shadows);
			CenteredLabel("Shadow Resolution: " + QualitySettings.shadowResolution);
			CenteredLabel("Soft Particles: " + QualitySettings.softParticles);
			CenteredLabel("Reflection Light Probes: " + QualitySettings.realtimeReflectionProbes);
			CenteredLabel("Depth Texture: " + (Camera.main != null ? (Camera.main.depthTextureMode != DepthTextureMode.None).ToString() : "Unknown"));

			if (!ShowFPS && Button("Show FPS"))
			{
				ShowFPS = !ShowFPS;
			}

			if (ShowFPS && Button("Hide FPS"))
			{
				ShowFPS = !ShowFPS;
			}

			if (Button("Exit"))
			{
				currentState = MenuStates.ROOT;
			}
		}

		/// <summary>
		/// Flexible space on both sides centres the label horizontally.
		/// </summary>
		private void CenteredLabel(string text)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(text, buttonStyle);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}

		private void ProductCallback(bool success, Product product, string error)
		{
		}

		/// <summary>
		/// Green marks a tag that is in the filter, red one that is not.
		/// </summary>
		private Color TextColor(bool value)
		{
			if (value)
			{
				return Color.green;
			}
			else
			{
				return Color.red;
			}
		}
	}
}
