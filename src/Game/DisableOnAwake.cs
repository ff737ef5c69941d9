using UnityEngine;

namespace Game
{
	/// <summary>
	/// Add this to a Gameobject to disable when the game is first loaded, useful for child canvas.
	/// </summary>
	public class DisableOnAwake : MonoBehaviour
	{
		/// <summary>
		/// Runs once when the object first becomes active, so the child starts hidden until shown
		/// on purpose.
		/// </summary>
		private void Awake() {
			gameObject.SetActive(false);
		}
	}
}
