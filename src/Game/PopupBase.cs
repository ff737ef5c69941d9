/*
 * Base for yes/no popups. Awake wires the two buttons to the subclass handlers and OnDestroy
 * removes them. Every frame, Escape or the controller's mapped Button1 acts as No.
 * InjectDependencies must run before the first Update and before any click, since Update reads the
 * controller mapping service and the handlers use the other services.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils.Events;

namespace Game
{
	public abstract class PopupBase : MonoBehaviour
	{
		[SerializeField] protected Button noButton;
		[SerializeField] protected Button yesButton;

		protected LocalTransitionManagerService localTransitionManagerService;
		protected IEventDispatcher communicationChannel;
		protected ChapterSelectionService chapterSelectionService;
		private ControllerInputMappingService controllerMappingService;
		private ControllerInputMappingService.ControllerMapping currentMapping;

		protected abstract void OnYesButtonClicked();
		protected abstract void OnNoButtonClicked();

		public void InjectDependencies(IEventDispatcher communicationChannel, 
			LocalTransitionManagerService localTransitionManagerService, 
			ChapterSelectionService chapterSelectionService, 
			ControllerInputMappingService controllerMappingService)
		{
			this.communicationChannel = communicationChannel;
			this.localTransitionManagerService = localTransitionManagerService;
			this.chapterSelectionService = chapterSelectionService;
			this.controllerMappingService = controllerMappingService;
		}

		protected void Awake()
		{
			noButton.onClick.AddListener(OnNoButtonClicked);
			yesButton.onClick.AddListener(OnYesButtonClicked);
		}

		protected void Update ()
		{
			// The mapping is read every frame, so a change of controller takes effect at once.
			currentMapping = controllerMappingService.GetCurrentMapping ();

			// Both keys map to No; Yes has no keyboard or controller shortcut here.
			if (Input.GetKeyDown (KeyCode.Escape) || Input.GetButtonDown (currentMapping.Button1))
			{
				OnNoButtonClicked ();
			}
		}

		protected void OnDestroy()
		{
			// Removing the same delegates added in Awake keeps the buttons from calling into a
			// destroyed popup.
			noButton.onClick.RemoveListener(OnNoButtonClicked);
			yesButton.onClick.RemoveListener(OnYesButtonClicked);
		}
	}
}
