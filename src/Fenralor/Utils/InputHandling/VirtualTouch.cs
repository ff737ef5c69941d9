/*
 * Immutable touch record holding finger id, phase and position, either copied from a Unity Touch
 * or supplied as explicit values.
 */
namespace Fenralor.Utils.InputHandling {
	using UnityEngine;

	public class VirtualTouch {
		public readonly int fingerId;
		public readonly TouchPhase phase;
		public readonly Vector2 position;

		public VirtualTouch (Touch t) {
			this.fingerId = t.fingerId;
			this.phase = t.phase;
			this.position = t.position;
		}

		public VirtualTouch (int fingerId, TouchPhase phase, Vector2 position) {
			this.fingerId = fingerId;
			this.phase = phase;
			this.position = position;
		}
	}
}
