/*
 * Runs the game-flow state machine from a scene component. Awake fetches the flow-layer and
 * mission-activator services. Start subscribes to mission start and, if the state machine has
 * data, builds an injector holding a named event dispatcher and a callback module, then creates
 * the activator. When the flow layer stack is null, the activator is activated right away.
 * Otherwise it is only created, and a later mission-start event activates it. Update advances the
 * activator's links every frame.
 */
using System;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using UnityEngine;
using IEventDispatcher = Fenralor.Utils.Events.IEventDispatcher;
using EventDispatcher = Fenralor.Utils.Events.EventDispatcher;
using UnityCallbackService = Fenralor.Utils.UnityCallbackService;

namespace Game
{
    public class GameFlow : StateMachineMonoBehaviour
    {
        [SerializeField] private StateMachine stateMachine;

        private GlobalServiceLocator globalServiceLocator;
        private MissionActivatorService missionActivatorService;
        private FlowLayerService flowLayerService;

        public override StateMachine StateMachine => stateMachine;

        protected void Awake()
        {
            globalServiceLocator = GlobalServiceLocator.Instance;
            flowLayerService = globalServiceLocator.Get<FlowLayerService>();
            missionActivatorService = globalServiceLocator.Get<MissionActivatorService>();
        }

        protected void Start()
        {
            // Removing the handler before adding it keeps it from being registered twice on this
            // service.
            missionActivatorService.OnMissionStartedEvent -= OnMissionStartedEvent;
            missionActivatorService.OnMissionStartedEvent += OnMissionStartedEvent;

            // Without state machine data, no activator is created here.
            if (stateMachine.StateMachineData != null)
            {
                IEventDispatcher eventDispatcher = new EventDispatcher("GameFlow: " + stateMachine.StateMachineData.Name);
                DependencyInjector globalInjector = new DependencyInjector(globalServiceLocator);

                globalInjector.AddInjectable<IEventDispatcher>(eventDispatcher);
                globalInjector.AddInjectable<CallbackModule>(new CallbackModule(globalServiceLocator.Get<UnityCallbackService>()));

                // The stack's null state decides whether activation happens now or waits for
                // OnMissionStartedEvent.
                if (flowLayerService.Stack == null)
                {
                    Activator = stateMachine.CreateAndActivate(GlobalServiceLocator.Instance, false, false, globalInjector);
                }
                else
                {
                    Activator = stateMachine.Create(GlobalServiceLocator.Instance, false, false, globalInjector);
                }
            }
        }

        protected override void Update()
        {
            if (Activator != null)
            {
                // UpdateLinks is called with true once per frame while an activator exists.
                Activator.UpdateLinks(true);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribing stops the service from calling back into a destroyed component.
            missionActivatorService.OnMissionStartedEvent -= OnMissionStartedEvent;
        }

        private void OnMissionStartedEvent(Fenralor.Utils.GameService.IMissionData missionData, bool isRetry)
        {
            Activator.Activate();
        }
    }
}
