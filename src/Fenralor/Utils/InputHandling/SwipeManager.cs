/*
 * Turns mouse or touch input into SwipeHandle objects that record the sampled positions of one
 * press. Touch-down and swipe events fire when the press starts, and the handle is finished when
 * the press ends. The constructor picks one path: OnGUI reads mouse events, or Update starts a
 * Track coroutine for each new touch or mouse press. Subscribers receive the handle at the start
 * and see it grow as positions are appended. Only the Track path raises tap events.
 */
namespace Fenralor.Utils.InputHandling {
	using UnityEngine;
	using System.Collections;
	using Fenralor.Utils.Console;
	using System.Collections.Generic;
    using Fenralor.Utils.Services;
    using Fenralor.Utils.Injection;

    public class SwipeManager: IService, ICrossSceneCoroutineContext, IOnGUI, IUpdatable {
		readonly ICoroutineService coroutineService;
		readonly ConsoleService console;
		SwipeHandle currentHighPrecisionHandle;
		public class SwipeHandle:IEnumerable<Vector2> {
			List<Vector2> positions = new List<Vector2> ();

			public bool IsValid {get {return true;}}
			public bool HasBeenCompleted {get; private set;}
			public bool HasBeenConsumed {get; private set;}

			public List<Vector2> Positions {get {return positions;}}
			public Vector2 FirstPosition {get {return Positions [0];}}
			/// <summary>
			/// With a single recorded point, this returns the same point as LastPosition.
			/// </summary>
			public Vector2 PreviousPosition {get {if (Positions.Count < 2) {return LastPosition;} return Positions [Positions.Count - 2];}}
			public Vector2 LastPosition {get {return Positions [Positions.Count - 1];}}
			/// <summary>
			/// Midpoint of the first and last points; the path between them is ignored.
			/// </summary>
			public Vector2 Center {get {return FirstPosition + GeneralDirection * 0.5f;}}
			public Vector2 GeneralDirection {get {return LastPosition - FirstPosition;}}
			public bool IsMoving {get; private set;}


			/// <summary>
			/// Sum of the segment lengths along the path. For example, (0,0), (3,4), (3,10) gives 5
			/// + 6 = 11; fewer than two points give 0.
			/// </summary>
			public float Length {
				get {
					float sum = 0;

					if (Positions.Count >= 2) {
						for (int i = 1; i < Positions.Count; i++) {
							sum += Vector2.Distance (Positions [i - 1], Positions [i]);
						}
					}

					return sum;
				}
			}

			public IEnumerator<Vector2> GetEnumerator () {
				return Positions.GetEnumerator ();
			}

			IEnumerator IEnumerable.GetEnumerator () {
				return GetEnumerator ();
			}

			public void AddTouch (Vector2 v) {
				IsMoving = true;
				Positions.Add (v);
			}

			public void Finish () {
				HasBeenCompleted = true;
			}

			public void Consume () {
				HasBeenConsumed = true;
			}

			/// <summary>
			/// A handle reads as true only while it is neither finished nor consumed, so listeners
			/// can test it directly to see whether the press is still live.
			/// </summary>
			public static implicit operator bool (SwipeHandle handle) {
				return !handle.HasBeenCompleted && !handle.HasBeenConsumed;
			}
		}

		public event System.Action<SwipeHandle> onSwipeDetected = delegate{};
		public event System.Action<SwipeHandle> onTapDetected = delegate{};
		public event System.Action<SwipeHandle> onTouchDownDetected = delegate{};

		public SwipeManager (ICoroutineService coroutineService, ConsoleService console, ICallbackService callbackService, bool highPrecisionNoMultiTouch) {
			this.coroutineService = coroutineService;

			if (highPrecisionNoMultiTouch) {
				callbackService.GUIEvent += OnGUI;
			} else {
				callbackService.UpdateEvent += Update;
			}
		}

		public void OnGUI() {
			var mousePos = Event.current.mousePosition;
			// GUI events measure y from the top, while screen and touch positions measure it from
			// the bottom. For example, on a 1080-pixel-high screen, GUI y 100 becomes 980.
			mousePos.y = Screen.height - mousePos.y;
			if (Event.current.type == EventType.MouseDown) {
				currentHighPrecisionHandle = new SwipeHandle ();
				currentHighPrecisionHandle.AddTouch (mousePos);
				// Events fire on press with the still-open handle; drag and release keep appending
				// to that same object.
				onTouchDownDetected (currentHighPrecisionHandle);
				onSwipeDetected (currentHighPrecisionHandle);
			}

			if (Event.current.type == EventType.MouseDrag) {
				if (currentHighPrecisionHandle != null) {
					currentHighPrecisionHandle.AddTouch (mousePos);
				}
			}

			if (Event.current.type == EventType.MouseUp) {
				if (currentHighPrecisionHandle != null) {
					currentHighPrecisionHandle.AddTouch (mousePos);
					currentHighPrecisionHandle.Finish ();
				}
			}
		}

		public void Update () {
			if (Application.platform == RuntimePlatform.Android && !UnityEngine.VR.VRSettings.enabled || Application.platform == RuntimePlatform.IPhonePlayer) {
				foreach (Touch t in Input.touches) {
					if (t.phase == TouchPhase.Began) {
						// Each finger gets its own coroutine keyed by fingerId, so several touches
						// are tracked at once.
						coroutineService.StartCoroutine (Track (t.fingerId, new SwipeHandle ()), this, string.Empty);
					}
				}
			} else if (Input.GetMouseButtonDown (0)) {
				// -1 stands for the mouse in HasTouch, GetTouch and WasTouchReleased.
				coroutineService.StartCoroutine (Track (-1, new SwipeHandle ()), this, string.Empty);
			}
		}

		bool HasTouch (int id) {
			if (id == -1) {
				return Input.GetMouseButton (0);
			}

			foreach (var t in Input.touches) {
				if (t.fingerId == id) {
					return true;
				}
			}

			return false;
		}

		Vector2 GetTouch (int id) {
			// Stays Vector2.zero if no touch with this id is found.
			Vector2 v = Vector2.zero;

			if (id == -1)
				v = Input.mousePosition;
			else {
				foreach (var t in Input.touches) {
					if (t.fingerId == id) {
						v = t.position;
					}
				}
			}

			return v;
		}

		bool WasTouchReleased (int id) {
			if (id == -1) {
				return Input.GetMouseButtonUp (0);
			}

			foreach (var t in Input.touches) {
				if (t.fingerId == id) {
					return t.phase == TouchPhase.Ended;
				}
			}

			return false;
		}

		/// <summary>
		/// Records the starting position, then appends one position per frame after yielding, until
		/// the touch is gone or reports release.
		/// </summary>
		IEnumerator Track (int id, SwipeHandle swipe) {
			swipe.AddTouch (GetTouch (id));
			onTouchDownDetected (swipe);
			onSwipeDetected (swipe);
			bool isTap = true;

			while (HasTouch (id)) {
				yield return null;

				swipe.AddTouch (GetTouch (id));

				// A press stays a tap only if every sampled point lies strictly within
				// maximumPixelsForTap of the first. Comparing squared lengths avoids a square
				// root; for example, a limit of 10 rejects a point offset by (6,8), since 100 is
				// not below 100.
				isTap = isTap && (swipe.LastPosition - swipe.FirstPosition).sqrMagnitude < SwipeInput.maximumPixelsForTap * SwipeInput.maximumPixelsForTap;

				// A finger is still listed in Input.touches during its Ended frame, so HasTouch
				// alone would not end the loop then.
				if (WasTouchReleased (id)) {
					break;
				}
			}

			if (isTap) {
				onTapDetected (swipe);
			}

			// Finishing after the tap event means tap listeners still see the handle as live.
			swipe.Finish ();
		}
	}
}
