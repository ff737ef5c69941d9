/*
 * Closes the other child HUDToggles when one is clicked, forwards the click through its own
 * onSelect, and turns each child's state change into an open or close audio event.
 */
using UnityEngine;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using System;
using System.Collections.Generic;

namespace Game
{

	public class HUDToggleGroup : MonoBehaviour
	{
		[SerializeField]
		private bool autoSelectIfOnlyOneOption;

		public event Action<HUDToggle> onSelect = delegate { };
	
		HUDToggle activeSelection;
	
		readonly List<HUDToggle> toggles = new List<HUDToggle>();
	
		DeferredAudioEventManager mgr;
		
		public void InjectDependencies(GlobalEvents globalEvents, UnityCallbackService callbackService)
		{
			mgr = new DeferredAudioEventManager(globalEvents, callbackService);
		}
		
		void OnDestroy()
		{
			if (mgr != null)
				mgr.Dispose();
		}
		
		void Start()
		{
			Repopulate();
		}

		public void Repopulate()
		{
			toggles.Clear();
		
			HUDToggle[] children = gameObject.GetComponentsInChildren<HUDToggle>();
		
			foreach (HUDToggle toggle in children)
			{
				// Removing before adding stops repeated Repopulate calls from stacking duplicate
				// handlers on toggles already known.
				toggle.onSelect -= OnToggleClicked;
				toggle.onSelect += OnToggleClicked;
				toggle.onStateChanged -= OnToggleStateChanged;
				toggle.onStateChanged += OnToggleStateChanged;
				toggles.Add(toggle);
			}

			if (autoSelectIfOnlyOneOption && toggles.Count == 1)
			{
				HUDToggle toggle = toggles[0];
				toggle.Open();
				OnToggleClicked(toggle);
			}
		}
		
		public void FoldAll()
		{
			// A null selection matches no toggle, so every toggle is closed and activeSelection is
			// cleared.
			OnToggleClicked(null);
		}

		private void OnToggleStateChanged(HUDToggle toggle, bool newState){
			// mgr stays null until InjectDependencies runs, so no audio event is queued before
			// then.
			if ( mgr != null ){
				mgr.Invoke( newState ? "HUD_TOGGLE_OPEN" : "HUD_TOGGLE_CLOSE" );
			}
		}

		void OnToggleClicked(HUDToggle clicked)
		{
			// Re-clicking the active toggle skips closing the others, but onSelect still fires.
			if (clicked != activeSelection || clicked == null)
			{
				OnHUDSelected(clicked);
			}
			onSelect(clicked);
		}

		void OnHUDSelected(HUDToggle clicked)
		{
			for (int i = 0; i < toggles.Count; i++)
			{
				HUDToggle hud = toggles[i];

				if (hud != clicked)
					hud.SetState(false);
			}

			activeSelection = clicked;
		}
	}
}
