using UnityEngine;

namespace Game
{
	/// <summary>
	/// Utilities for debugging, basically wrapper for convenience.
	/// </summary>
	public static class DebugUtils
	{
		/// <summary>
		/// A convenience method for breaking in Unity. The break itself cannot take a context, so the message is logged with the given context first. From there tap the message in the editor console to get focus on the Object
		/// </summary>
		/// <param name="message">The message to be logged before breaking.</param>
		/// <param name="context">The context the logged message refers to, if any.</param>
		public static void Break(string message, Object context = null)
		{
			// Logged before the break so the console entry can be clicked to select the context
			// object.
			Debug.Log(message, context); 
			Debug.Break();
		}
	}
}
