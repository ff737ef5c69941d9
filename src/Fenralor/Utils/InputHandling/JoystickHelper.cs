namespace Fenralor.Utils.InputHandling {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// The work of an on-screen joystick. A finger (or the mouse, as finger -1) that comes down
	/// inside the joystick area takes the joystick: the context appears where it came down and the
	/// indicator follows the finger, up to half the area's smaller side away. The two named axes
	/// give the finger's offset from there, -1 to 1 (a Joystick), its direction at full length once
	/// it has left the centre (an AimingJoystick), or its movement this frame (a VirtualMouse).
	/// Lifting the finger lets the joystick go and the axes fall back to 0.
	/// </summary>
	public class JoystickHelper {
		const float AIMING_DEAD_ZONE = 0.2f;

		public event System.Action JoystickActivatedEvent = delegate {};
		public event System.Action JoystickDeactivatedEvent = delegate {};

		readonly string horizontalName;
		readonly string verticalName;
		readonly GameObject indicator;
		readonly GameObject context;
		readonly RectTransform area;
		readonly FenralorJoystick.JoystickInputType type;

		int fingerId;
		Vector2 origin;
		Vector2 lastPosition;
		Vector2 rawInput;
		Vector2 smoothedInput;

		public JoystickHelper (string horizontalName, string verticalName, GameObject indicator, GameObject context, RectTransform area, FenralorJoystick.JoystickInputType type, float smoothing) {
			this.horizontalName = horizontalName;
			this.verticalName = verticalName;
			this.indicator = indicator;
			this.context = context;
			this.area = area;
			this.type = type;
			NormalisedSmoothingStrength = smoothing;
			Show (false);
		}

		public bool IsActive { get; private set; }

		/// <summary>
		/// 0 follows the finger at once; towards 1 the axes take longer to follow it.
		/// </summary>
		public float NormalisedSmoothingStrength { get; set; }

		float Radius {
			get { return Mathf.Min (area.sizeDelta.x, area.sizeDelta.y) * 0.5f; }
		}

		public void DoUpdate () {
			foreach (VirtualTouch touch in Touches ()) {
				if (!IsActive && touch.phase == TouchPhase.Began && InArea (touch.position)) {
					IsActive = true;
					fingerId = touch.fingerId;
					origin = lastPosition = touch.position;
					rawInput = Vector2.zero;
					if (context != null) {
						context.transform.position = origin;
					}
					Show (true);
					JoystickActivatedEvent ();
				} else if (IsActive && touch.fingerId == fingerId) {
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						Release ();
					} else {
						Follow (touch.position);
					}
				}
			}
		}

		public void LateUpdate () {
			smoothedInput = Vector2.Lerp (rawInput, smoothedInput, NormalisedSmoothingStrength);
			if (type == FenralorJoystick.JoystickInputType.VirtualMouse) {
				// A movement counts for the frame it happened in.
				rawInput = Vector2.zero;
			}
		}

		public float GetAxis (string axisName) {
			if (axisName == horizontalName) {
				return smoothedInput.x;
			}
			if (axisName == verticalName) {
				return smoothedInput.y;
			}
			return 0f;
		}

		/// <summary>
		/// After the app was away, the finger that held the joystick is gone.
		/// </summary>
		public void RegainedFocus () {
			if (IsActive) {
				Release ();
			}
			smoothedInput = Vector2.zero;
		}

		void Follow (Vector2 position) {
			Vector2 offset = position - origin;
			if (offset.magnitude > Radius) {
				offset = offset.normalized * Radius;
			}
			if (indicator != null) {
				indicator.transform.position = origin + offset;
			}
			switch (type) {
				case FenralorJoystick.JoystickInputType.Joystick:
					rawInput = offset / Radius;
					break;
				case FenralorJoystick.JoystickInputType.AimingJoystick:
					rawInput = offset.magnitude > AIMING_DEAD_ZONE * Radius ? offset.normalized : Vector2.zero;
					break;
				case FenralorJoystick.JoystickInputType.VirtualMouse:
					rawInput = (position - lastPosition) / Radius;
					break;
			}
			lastPosition = position;
		}

		void Release () {
			IsActive = false;
			rawInput = Vector2.zero;
			Show (false);
			JoystickDeactivatedEvent ();
		}

		void Show (bool visible) {
			if (context != null) {
				context.SetActive (visible);
			}
			if (indicator != null) {
				indicator.SetActive (visible);
			}
		}

		bool InArea (Vector2 position) {
			Vector2 centre = area.position;
			return Mathf.Abs (position.x - centre.x) <= area.sizeDelta.x * 0.5f && Mathf.Abs (position.y - centre.y) <= area.sizeDelta.y * 0.5f;
		}

		/// <summary>
		/// This frame's touches; with none, the mouse as finger -1.
		/// </summary>
		static List<VirtualTouch> Touches () {
			var touches = new List<VirtualTouch> ();
			foreach (Touch t in Input.touches) {
				touches.Add (new VirtualTouch (t));
			}
			if (touches.Count == 0) {
				if (Input.GetMouseButtonDown (0)) {
					touches.Add (new VirtualTouch (-1, TouchPhase.Began, Input.mousePosition));
				} else if (Input.GetMouseButton (0)) {
					touches.Add (new VirtualTouch (-1, TouchPhase.Moved, Input.mousePosition));
				} else if (Input.GetMouseButtonUp (0)) {
					touches.Add (new VirtualTouch (-1, TouchPhase.Ended, Input.mousePosition));
				}
			}
			return touches;
		}
	}
}
