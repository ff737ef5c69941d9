/*
 * Runs a tutorial state machine from a scene component. On Start it builds an event dispatcher and
 * a dependency injector around the global service locator, then creates and activates the
 * machine's Activator. Each Update then refreshes the activator's links.
 */
using UnityEngine;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Events;
using Fenralor.Utils.Injection;
using Fenralor.Utils.Services;
using UnityCallbackService = Fenralor.Utils.UnityCallbackService;

namespace Game
{
	public class TutorialFlow : StateMachineMonoBehaviour
	{
		[SerializeField]
		private StateMachine stateMachine;

		private FlowLayerService flowLayerService;

		public override StateMachine StateMachine
		{
			get
			{
				return stateMachine;
			}
		}

		protected void Start()
		{
			GlobalServiceLocator serviceLocator = GlobalServiceLocator.Instance;
			flowLayerService = serviceLocator.Get<FlowLayerService>();
			// Without state machine data nothing is created, Activator stays null, and Update does
			// nothing.
			if (stateMachine.StateMachineData != null)
			{
				IEventDispatcher dispatcher = new EventDispatcher("TutorialFlow: " + stateMachine.StateMachineData.Name);
				// Both name arguments are InjectDependencies, the method name the Action types in
				// this code declare.
				DependencyInjector injector = new DependencyInjector(serviceLocator, "InjectDependencies", "InjectDependencies");
				injector.AddInjectable<IEventDispatcher>(dispatcher);
				injector.AddInjectable<CallbackModule>(new CallbackModule(serviceLocator.Get<UnityCallbackService>()));

				// Have to check for a null stack because these are the root flows
				if (flowLayerService.Stack == null)
				{
					Activator = stateMachine.CreateAndActivate(GlobalServiceLocator.Instance, false, true, injector);
				}
				else
				{
					// Both branches reach the Activate call below. They differ only in using
					// Create versus CreateAndActivate.
					Activator = stateMachine.Create(GlobalServiceLocator.Instance, false, true, injector);
				}

				Activator.Activate();
			}
		}

		/// <summary>
		/// Runs every frame once an Activator exists.
		/// </summary>
		protected override void Update()
		{
			if (Activator != null)
			{
				Activator.UpdateLinks(true);
			}
		}
	}
}
