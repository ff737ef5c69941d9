using System.Collections;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
	/// <summary>
	/// Runs a mission: starting it loads its scene and, in the frame after, once the scene's objects
	/// have started, activates it (MissionActivatorService, which starts the level's GameFlow); then win,
	/// retry or quit. Quitting loads the menu scene.
	/// </summary>
	public class GameService : IService, IMissionLoader, ICrossSceneCoroutineContext
	{
		public const string MENU_SCENE = "Menu";

		private readonly MissionActivatorService missionActivator;
		private readonly GlobalEvents globalEvents;
		private readonly CoroutineService coroutineService;
		private float startTime;
		private float endTime = -1f;

		public event MissionStartedHandler OnMissionStartedEvent = delegate { };
		public event MissionHandler OnMissionWonEvent = delegate { };
		public event MissionQuitHandler OnMissionQuitEvent = delegate { };
		public event MissionHandler OnMissionLoadedEvent = delegate { };

		public IMissionData LoadedMission { get; private set; }
		public float Progress { get; private set; }

		/// <summary>
		/// Seconds since the mission's level was activated; it stops counting when the mission ends.
		/// </summary>
		public float TimePlayed
		{
			get { return (endTime >= 0f ? endTime : Time.time) - startTime; }
		}

		public GameService(MissionActivatorService missionActivator, GlobalEvents globalEvents, CoroutineService coroutineService)
		{
			this.missionActivator = missionActivator;
			this.globalEvents = globalEvents;
			this.coroutineService = coroutineService;
			missionActivator.OnMissionStartedEvent += (mission, isRetry) => { startTime = Time.time; endTime = -1f; };
			missionActivator.OnMissionEndedEvent += mission => endTime = Time.time;
		}

		public void StartMission(IMissionData missionData, bool isRetry)
		{
			OnMissionStartedEvent(missionData, isRetry);
			Load(missionData);
			coroutineService.StartCoroutine(Activate(missionData, isRetry), this, "ActivateMission");
		}

		/// <summary>
		/// The loaded mission again, as a retry.
		/// </summary>
		public void Retry()
		{
			StartMission(LoadedMission, true);
		}

		/// <summary>
		/// The mission is won: the app flow goes on to the result screen (whose VictoryEvent lets the
		/// objectives judge the run), then OnMissionWonEvent.
		/// </summary>
		public void Win()
		{
			globalEvents.Invoke(new NextEvent());
			OnMissionWonEvent(missionActivator.ActiveMission ?? LoadedMission);
		}

		public void Quit(bool preLevelStart)
		{
			OnMissionQuitEvent(missionActivator.ActiveMission ?? LoadedMission, preLevelStart);
			missionActivator.StopActiveMission();
			CleanUp();
		}

		/// <summary>
		/// Loads the mission's scene, named by its first component; Progress reaches 1 once it is in.
		/// </summary>
		public void Load(IMissionData data)
		{
			LoadedMission = data;
			Progress = 0f;
			SceneManager.LoadScene(data.MissionComponents[0]);
		}

		public void CleanUp()
		{
			LoadedMission = null;
			SceneManager.LoadScene(MENU_SCENE);
		}

		private IEnumerator Activate(IMissionData missionData, bool isRetry)
		{
			yield return null;
			Progress = 1f;
			OnMissionLoadedEvent(missionData);
			missionActivator.ActivateMission(missionData, isRetry);
		}
	}

	/// <summary>
	/// Flow node: starts the selected mission from its beginning, not from a checkpoint of the last one played.
	/// </summary>
	public class StartMissionAction : Fenralor.Utils.NodeCore.Action
	{
		private GameService gameService;
		private MissionSelectionService missionSelectionService;
		private Player player;

		public void InjectDependencies(GameService gameService, MissionSelectionService missionSelectionService, Player player)
		{
			this.gameService = gameService;
			this.missionSelectionService = missionSelectionService;
			this.player = player;
		}

		public override void OnActivate()
		{
			base.OnActivate();
			player.ResetCheckpoint();
			gameService.StartMission(missionSelectionService.CurrentMission, false);
		}
	}
}
