/*
 * Keeps one HUD toggle's open state and drives its child animator. Button submits flip the state,
 * pointer and selection events set the Selected bool, and a coroutine can open the toggle for a
 * set time and then close it. isActive is only assigned inside SetState, which raises
 * onStateChanged only on a real change, while onSelect fires on a click before the flip.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Fenralor.Utils.ButtonComponents;

using System;
using System.Collections;

using Fenralor.Utils;
using Fenralor.Utils.Events;

namespace Game
{
	/**
	* A toggle button component for use with HUD objects such as object counters or indicator displays. Handles state changes and button mapping. The contained child animator should use the following parameters to control animation state: Highlighted (Trigger), Selected (Bool), Normal (Trigger)
	  */
	public class HUDToggle : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		private const float OPEN_DURATION = 3f;

		[SerializeField]
		Fenralor.Utils.ButtonComponents.InteractiveButtonComponent button;
		[SerializeField]
		Animator animator;

		public event Action<HUDToggle> onSelect = delegate { };
		public event Action<HUDToggle, bool> onStateChanged = delegate { };

		bool isActive;
		bool isSelected;
		[SerializeField]
		bool isUnSelectable = true;

		GlobalEvents globalEvents;

		public void SetState(bool newState)
		{
			// Raised before isActive changes and only on a change, so the pointer handlers'
			// SetState(isActive) calls replay the animator trigger without raising it.
			if (newState != isActive)
			{
				onStateChanged(this, newState);
			}

			isActive = newState;

			if (!animator) return;

			if (isActive)
			{
				animator.SetTrigger("Highlighted");
			}
			else
			{
				animator.ResetTrigger("Highlighted");
				animator.SetTrigger("Normal");
			}
		}

		public void Open()
		{
			SetState(true);
		}

		public void Close()
		{
			SetState(false);
		}

		public void OpenAndClose()
		{
			// Stopping first means a repeated call restarts the timed open from zero, since both
			// string overloads name the same coroutine.
			StopCoroutine("OpenAndCloseImpl");
			StartCoroutine("OpenAndCloseImpl");
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if (!isUnSelectable)
			{
				isSelected = false;
				animator.SetBool("Selected", isSelected);
				SetState(isActive);
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (!isUnSelectable)
			{
				isSelected = true;
				animator.SetBool("Selected", isSelected);
				SetState(isActive);
			}
		}

		public void OnSelect(BaseEventData eventData)
		{
			if (!isUnSelectable)
			{
				isSelected = true;
				animator.SetBool("Selected", isSelected);
				SetState(isActive);
			}
		}
		public void OnDeselect(BaseEventData eventData)
		{
			if (!isUnSelectable)
			{
				isSelected = false;
				animator.SetBool("Selected", isSelected);
				SetState(isActive);
			}

		}

		void OnEnable()
		{
			button.SubscribeToSubmit(OnClick);
		}

		void OnDisable()
		{
			button.UnsubscribeToSubmit(OnClick);
		}


		void OnClick()
		{
			// With isUnSelectable false, a click on an open toggle is ignored, so only the group
			// or Close can shut it; with it true, clicks flip the state both ways.
			if (isActive && !isUnSelectable) return;

			onSelect(this);
			Toggle();
		}


		void Toggle()
		{
		
			StopCoroutine ("OpenAndCloseImpl");
			SetState (!isActive);
		}

		void HandleAudio()
		{
		}

		IEnumerator OpenAndCloseImpl()
		{
			// A toggle that is already open is left open and will not be closed by this timer.
			if (isActive) 
				yield break;

			Open();

			Timer t = new Timer(OPEN_DURATION);
			while (t)
				yield return null;

			Close();
		}
	}
}
