/*
 * Wraps a JoystickHelper in a Unity component. The helper is built lazily from the serialized
 * settings, and this component drives it every frame: DoUpdate runs in Update, and LateUpdate
 * refreshes the smoothing before calling the helper's LateUpdate. Axis queries are forwarded to
 * the helper, except that they return 0 while the object is inactive in the hierarchy. The
 * helper's activation and deactivation callbacks are raised again as events that carry this
 * joystick.
 */
namespace Fenralor.Utils.InputHandling {
	using UnityEngine;

	public class FenralorJoystick: MonoBehaviour {
		public delegate void JoystickActivatedHandler (FenralorJoystick joystick);
		public delegate void JoystickDeactivatedHandler (FenralorJoystick joystick);
	
		public event JoystickActivatedHandler JoystickActivatedEvent = delegate {};
		public event JoystickDeactivatedHandler JoystickDeactivatedEvent = delegate {};

		public bool IsActive {
			get {
				return Helper.IsActive;
			}
		}

		public enum JoystickInputType {
			Joystick,
			VirtualMouse,
			AimingJoystick
		}

		[SerializeField]
		JoystickInputType joystickType;

		[SerializeField]
		string horizontalName = "HorizontalMovement";

		[SerializeField]
		string verticalName = "VerticalMovement";

		[SerializeField]
		RectTransform joystickArea;

		[SerializeField]
		GameObject joystickIndicator;

		[SerializeField]
		GameObject joystickContext;

		[SerializeField]
		[Range(0, 1)]
		float inputSmoothing;

		JoystickHelper helper;
		/// <summary>
		/// The helper is built only once, so the names, indicator, context, area and type are read
		/// only here; changing them after first access does not reach the helper.
		/// </summary>
		JoystickHelper Helper {
			get {
				if (helper == null) {
					helper = new JoystickHelper (horizontalName, verticalName, joystickIndicator, joystickContext, joystickArea, joystickType, inputSmoothing);
					helper.JoystickActivatedEvent += OnHelperJoystickActivated;
					helper.JoystickDeactivatedEvent += OnHelperJoystickDeactivated;
				}

				return helper;
			}
		}

		protected void Update () {
			Helper.DoUpdate ();
		}

		public float GetAxis (string axisName) {
			if (!gameObject.activeInHierarchy) {
				return 0;
			}

			return Helper.GetAxis (axisName);
		}

		public void LateUpdate () {
			// Smoothing is pushed every frame, so changes to inputSmoothing take effect even after
			// the helper exists.
			Helper.NormalisedSmoothingStrength = inputSmoothing;
			Helper.LateUpdate ();
		}

		public void RegainedFocus () {
			if (Helper != null) {
				Helper.RegainedFocus ();
			}
		}

		void OnHelperJoystickDeactivated () {
			if (JoystickDeactivatedEvent != null) {
				JoystickDeactivatedEvent (this);
			}
		}

		void OnHelperJoystickActivated () {
			if (JoystickActivatedEvent != null) {
				JoystickActivatedEvent (this);
			}
		}
	}
}
