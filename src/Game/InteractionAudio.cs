/*
 * Serializable entry pairing an interaction event type and an interactor type, both picked from
 * dropdowns, with an audio asset.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using System;

namespace Game
{
	[Serializable]
	public class InteractionAudio
	{
		[TypeDropdown(typeof(IInteractionEvent))]
		public string Event;
		[TypeDropdown(typeof(PuzzleElement))]
		public string Interactor;
		public AudioAsset AudioAsset;
	}
}
