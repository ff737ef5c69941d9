/*
 * Resets saved game progress once the player confirms in a popup. Clicking the reset button pushes
 * the popup state machine and listens for a YesEvent or NoEvent on the dispatcher, and either
 * answer removes both listeners. A yes deletes the cloud packets from Steam remote storage and
 * resets the mission services. It then stops objective tracking on every mission before resuming
 * the current collection, and saves local data.
 */
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Data;
using Fenralor.Utils.Events;
using Fenralor.Utils.NodeRuntime;
using Steamworks;
using UnityEngine;
using Fenralor.Utils.Services;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.ButtonComponents;

namespace Game
{
    public class ResetProgressController : MonoBehaviour
    {
        [SerializeField]
        private InteractiveButtonComponent resetProgressButton;
        [SerializeField, GUIDResource(typeof(StateMachineData))]
        private string popupCanvas;

        private ILayerActivator layerActivator;
        private IEventDispatcher dispatcher;
        private GameRemoteStorageService gameRemoteStorageService;
        private LocalDataManager localDataManager;
        private SteamRemoteStorageService steamRemoteStorageService;

        protected void Start()
        {
            // Removing before adding leaves a single submit subscription even if the handler was
            // already attached.
            resetProgressButton.UnsubscribeToSubmit(OnPointerClickEvent);
            resetProgressButton.SubscribeToSubmit(OnPointerClickEvent);
        }

        protected void OnDestroy()
        {
            resetProgressButton.UnsubscribeToSubmit(OnPointerClickEvent);
        }

        public void InjectDependencies(IEventDispatcher dispatcher,
            ILayerActivator layerActivator,
            GameRemoteStorageService gameRemoteStorageService,
            LocalDataManager localDataManager,
            SteamRemoteStorageService steamRemoteStorageService)
        {
            this.layerActivator = layerActivator;
            this.dispatcher = dispatcher;
            this.gameRemoteStorageService = gameRemoteStorageService;
            this.localDataManager = localDataManager;
            this.steamRemoteStorageService = steamRemoteStorageService;
        }

        private void OnPointerClickEvent()
        {
            // The popup shares this layer's channel, on which its answer is awaited below.
            layerActivator.PushStateMachine(popupCanvas.LoadIfAvailable<StateMachineData>(), false, true);
            dispatcher.Subscribe<YesEvent>(OnYesEvent);
            dispatcher.Subscribe<NoEvent>(OnNoEvent);
        }

        private void OnYesEvent(YesEvent evt)
        {
			// The packets deleted remotely are the ones the game storage service would save.
			List<DataPacket> cloudPackets = gameRemoteStorageService.GetPacketsToSave();

			steamRemoteStorageService.DeleteDataFromRemoteStorage(cloudPackets);

			GlobalServiceLocator.Instance.Get<MissionUnlockedService>().ForceReset();
			GlobalServiceLocator.Instance.Get<MissionSelectionService>().ForceReset();
			var missionObjectiveService = GlobalServiceLocator.Instance.Get<MissionObjectiveService>();
			missionObjectiveService.ForceReset();

			var missionDatabase = GlobalServiceLocator.Instance.Get<MissionDatabase>();
			var missions = missionDatabase.GetMissions();
			// Every mission's collection stops tracking and then only the current one resumes.
			for(int i = 0; i < missions.Count; ++i)
			{
				var mission = missions[i];
				var objectiveCollection = missionObjectiveService.GetCollection(mission.MissionIdentifier);
				objectiveCollection.StopTracking();
			}
			missionObjectiveService.CurrentCollection.ResumeTracking();

			// Local data is saved after every reset step, so what is written is the reset state.
			localDataManager.Save();

            // Both handlers are removed after an answer, so the next click subscribes them once
            // again.
            dispatcher.Unsubscribe<YesEvent>(OnYesEvent);
            dispatcher.Unsubscribe<NoEvent>(OnNoEvent);
        }

        private void OnNoEvent(NoEvent evt)
        {
            dispatcher.Unsubscribe<YesEvent>(OnYesEvent);
            dispatcher.Unsubscribe<NoEvent>(OnNoEvent);
        }
    }
}
