/*
 * Chooses the set of input axis and button names to read for the connected gamepad.
 * GetCurrentMapping builds a platform-and-controller key. SupportedControllerConnected fills in
 * the controller type from the joystick names that Unity's Input reports, and the key is then
 * looked up in a fixed table of ControllerMapping values. The service keeps no state besides that
 * table, so each call inspects the joysticks again.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class ControllerInputMappingService : IService
	{
		/// <summary>
		/// Generic stands for any joystick whose name matches neither recognised substring, and for
		/// the case where no joystick is reported.
		/// </summary>
		public enum Controller
		{
			Playstation,
			Xbox,
			Generic
		}

		// Intentionally leaving this out since we can't detect Mac reliably
		private enum Platform
		{
			OSX,
			Windows,
			Any
		}
		
		/// <summary>
		/// Seventeen read-only names, assigned once in the constructor in the same order as its
		/// parameters. The table entries below are written positionally, so reordering parameters
		/// silently remaps every entry.
		/// </summary>
		public struct ControllerMapping
		{
			public readonly string LeftStickHorizontalAxis;
			public readonly string LeftStickVerticalAxis;
			public readonly string LeftStickButton;
			public readonly string RightStickHorizontalAxis;
			public readonly string RightStickVerticalAxis;
			public readonly string RightStickButton;
			public readonly string LeftShoulderButton;
			public readonly string LeftShoulderTrigger;
			public readonly string RightShoulderButton;
			public readonly string RightShoulderTrigger;
			public readonly string Button0;
			public readonly string Button1;
			public readonly string Button2;
			public readonly string Button3;
			public readonly string StartButton;
			public readonly string SelectButton;
			public readonly string SystemButton;

			public ControllerMapping(string leftStickHorizontalAxis, string leftStickVerticalAxis, string leftStickButton,
				string rightStickHorizontalAxis, string rightStickVerticalAxis, string rightStickButton, string leftShoulderButton,
				string leftShoulderTrigger, string rightShoulderButton, string rightShoulderTrigger, string button0, string button1,
				string button2, string button3, string startButton, string selectButton, string systemButton)
			{
				LeftStickHorizontalAxis = leftStickHorizontalAxis;
				LeftStickVerticalAxis = leftStickVerticalAxis;
				LeftStickButton = leftStickButton;
				RightStickHorizontalAxis = rightStickHorizontalAxis;
				RightStickVerticalAxis = rightStickVerticalAxis;
				RightStickButton = rightStickButton;
				LeftShoulderButton = leftShoulderButton;
				LeftShoulderTrigger = leftShoulderTrigger;
				RightShoulderButton = rightShoulderButton;
				RightShoulderTrigger = rightShoulderTrigger;
				Button0 = button0;
				Button1 = button1;
				Button2 = button2;
				Button3 = button3;
				StartButton = startButton;
				SelectButton = selectButton;
				SystemButton = systemButton;
			}
		}

		/// <summary>
		/// Dictionary key pairing a platform with a controller type.
		/// </summary>
		private struct PlatformController
		{
			public Platform Platform;
			public Controller Controller;

			public PlatformController(Platform platform, Controller controller)
			{
				Platform = platform;
				Controller = controller;
			}
		}

		/// <summary>
		/// Five entries. The key struct does not override Equals, so lookups use the default
		/// field-by-field value equality of structs, and any key with the same Platform and
		/// Controller finds the same entry. Every entry shares the same two left-stick axis names.
		/// </summary>
		private Dictionary<PlatformController, ControllerMapping> map = new Dictionary<PlatformController, ControllerMapping>
		{
			{
				new PlatformController(Platform.OSX, Controller.Xbox),
				new ControllerMapping
				(
					"LeftStickHorizontal",
					"LeftStickVertical", 
					"OSX_LeftStickButton_Xbox", 
					"OSX_RightStickHorizontal_Xbox", 
					"OSX_RightStickVertical_Xbox",
					"OSX_RightStickButton_Xbox", 
					"OSX_LeftShoulderButton_Xbox", 
					"OSX_LeftShoulderTrigger_Xbox", 
					"OSX_RightShoulderButton_Xbox",
					"OSX_RightShoulderTrigger_Xbox", 
					"OSX_Button0_Xbox", 
					"OSX_Button1_Xbox",
					"OSX_Button2_Xbox", 
					"OSX_Button3_Xbox", 
					"OSX_StartButton_Xbox",
					"OSX_SelectButton_Xbox", 
					"OSX_SystemButton_Xbox"
				)
			},

			{
				new PlatformController(Platform.Windows, Controller.Xbox),
				new ControllerMapping
				(
					"LeftStickHorizontal",
					"LeftStickVertical", 
					"Win_LeftStickButton_Xbox", 
					"Win_RightStickHorizontal_Xbox", 
					"Win_RightStickVertical_Xbox",
					"Win_RightStickButton_Xbox", 
					"Win_LeftShoulderButton_Xbox", 
					"Win_LeftShoulderTrigger_Xbox", 
					"Win_RightShoulderButton_Xbox",
					"Win_RightShoulderTrigger_Xbox", 
					"Win_Button0_Xbox", 
					"Win_Button1_Xbox",
					"Win_Button2_Xbox", 
					"Win_Button3_Xbox", 
					"Win_StartButton_Xbox",
					"Win_SelectButton_Xbox", 
					"Win_SystemButton_Xbox"
				)
			},

			{
				new PlatformController(Platform.OSX, Controller.Playstation),
				new ControllerMapping
				(
					"LeftStickHorizontal",
					"LeftStickVertical",
					"LeftStickButton_PS", 
					"RightStickHorizontal_PS", 
					"RightStickVertical_PS",
					"RightStickButton_PS", 
					"LeftShoulderButton_PS", 
					"LeftShoulderTrigger_PS", 
					"RightShoulderButton_PS",
					"RightShoulderTrigger_PS", 
					"Button0_PS", 
					"Button1_PS",
					"Button2_PS", 
					"Button3_PS", 
					"StartButton_PS",
					"SelectButton_PS", 
					"SystemButton_PS"
				)
			},
			{
				new PlatformController(Platform.Windows, Controller.Playstation),
				new ControllerMapping
				(
					"LeftStickHorizontal",
					"LeftStickVertical",
					"Win_LeftStickButton_Xbox", 
					"Win_RightStickHorizontal_Xbox", 
					"Win_RightStickVertical_Xbox",
					"Win_RightStickButton_Xbox", 
					"Win_LeftShoulderButton_Xbox", 
					"Win_LeftShoulderTrigger_Xbox", 
					"Win_RightShoulderButton_Xbox",
					"Win_RightShoulderTrigger_Xbox", 
					"Win_Button0_Xbox", 
					"Win_Button1_Xbox",
					"Win_Button2_Xbox", 
					"Win_Button3_Xbox", 
					"Win_StartButton_Xbox",
					"Win_SelectButton_Xbox", 
					"Win_SystemButton_Xbox"
				)
			},
			{
				new PlatformController(Platform.Any, Controller.Generic),
				new ControllerMapping
				(
					"LeftStickHorizontal",
					"LeftStickVertical", 
					"LeftStickButton", 
					"RightStickHorizontal", 
					"RightStickVertical",
					"RightStickButton", 
					"LeftShoulderButton", 
					"LeftShoulderTrigger", 
					"RightShoulderButton",
					"RightShoulderTrigger", 
					"Button0", 
					"Button1",
					"Button2", 
					"Button3", 
					"StartButton",
					"SelectButton", 
					"SystemButton"
				)
			},
		};

		public ControllerInputMappingService()
		{
		}

		/// <summary>
		/// Returns the first recognised joystick in the order Input lists them. Within one name,
		/// the Controller.Xbox substring is tested before the Controller.Playstation one. Example:
		/// names {"Pad A", "...xbox..."} returns true with Xbox, taken from the second entry. An
		/// empty name list, or no match, yields Generic and false.
		/// </summary>
		private bool SupportedControllerConnected(out Controller controller)
		{
			string[] joystickNames = Input.GetJoystickNames();
			for (int i = 0; i < joystickNames.Length; i++)
			{
				// ToLower makes the substring test case-insensitive, so "XBOX" in any casing
				// matches.
				if (joystickNames[i].ToLower().Contains("xbox"))
				{
					controller = Controller.Xbox;
					return true;
				}

				if (joystickNames[i].ToLower().Contains("sony"))
				{
					controller = Controller.Playstation;
					return true;
				}
			}

			controller = Controller.Generic;
			return false;
		}

		/// <summary>
		/// Example: with a matching joystick attached, the key becomes (Windows, Xbox) or (Windows,
		/// Playstation). With none attached, it stays (Any, Generic).
		/// </summary>
		public ControllerMapping GetCurrentMapping()
		{
			// Starts from the fallback key used when nothing is recognised.
			PlatformController platformController = new PlatformController(Platform.Any, Controller.Generic);

			// The out argument writes straight into the field of this local struct, so the key
			// already carries the detected controller. A recognised controller is always paired
			// with Platform.Windows.
			if (SupportedControllerConnected(out platformController.Controller))
			{
				platformController.Platform = Platform.Windows;
			}

			// Every key this method can build has an entry in map, so the indexer does not throw
			// here.
			return map[platformController];
		}
	}
}
