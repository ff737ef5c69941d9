/*
 * Shows the current input scheme on three UI toggles and switches the scheme when the user turns
 * one of them on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	/// <summary>
	/// Class responisble for switching input scheme between desktop and mobile controls. 
	/// </summary>

	public class InputController : MonoBehaviour {

		[SerializeField]
		private Toggle mouseInput;
		[SerializeField]
		private Toggle swipeInput;
		[SerializeField]
		private Toggle controllerInput;

		private InputSchemeService inputSchemeService;

		protected void Awake(){
			inputSchemeService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<InputSchemeService>();
			SetupToggles();
		}

		private void SetupToggles(){
			// The initial values are set before any listener is attached, so showing the current
			// scheme does not call SetInputScheme.
			mouseInput.isOn = (inputSchemeService.CurrentInputScheme == InputSchemeService.InputScheme.Mouse);
			swipeInput.isOn = (inputSchemeService.CurrentInputScheme == InputSchemeService.InputScheme.Swipe);
			controllerInput.isOn = (inputSchemeService.CurrentInputScheme == InputSchemeService.InputScheme.Controller);

			// Only a toggle turning on changes the scheme; a toggle being switched off never sets
			// one.
			mouseInput.onValueChanged.AddListener((bool b) =>{if (b) inputSchemeService.SetInputScheme(InputSchemeService.InputScheme.Mouse, true);});
			swipeInput.onValueChanged.AddListener((bool b) =>{if (b) inputSchemeService.SetInputScheme(InputSchemeService.InputScheme.Swipe, true);});
			controllerInput.onValueChanged.AddListener((bool b) =>{if (b) inputSchemeService.SetInputScheme(InputSchemeService.InputScheme.Controller, true);});
		}
	}
}
