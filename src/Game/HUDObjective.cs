/*
 * One HUD objective tile. It sets its icon and localized description term, fills localization
 * parameters, and plays success or fail animator triggers. While enabled, it forwards the button's
 * submit as onClickedEvent.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.ButtonComponents;
using Fenralor.Utils.Objectives;

namespace Game
{
    public class HUDObjective : MonoBehaviour
    {
		[SerializeField]
        private InteractiveButtonComponent button;
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private Localize localizedDescription;
        [SerializeField]
        private LocalizationParamsManager localizedParams;

        private AnimatorWrapper animatorWrapper;
        /// <summary>
        /// Parameter hashes are computed once per instance, so the animator calls avoid string
        /// lookups.
        /// </summary>
        private readonly int hash_instant = Animator.StringToHash("instant");
        private readonly int hash_success = Animator.StringToHash("success");
        private readonly int hash_fail = Animator.StringToHash("fail");

        /// <summary>
        /// Starts with an empty delegate, so OnClick can raise it when there are no subscribers.
        /// </summary>
        public event Action<HUDObjective> onClickedEvent = delegate { };

        private void Awake()
        {
            animatorWrapper = new AnimatorWrapper(animator);
        }

        public void SetObjectiveData(Sprite icon, string key, Objective objective)
        {
            iconImage.sprite = icon;
            localizedDescription.SetTerm(key);
        }

	    public void PassParameter(string paramName, string paramValue)
	    {
		    localizedParams.SetParameterValue(paramName, paramValue, true);
	    }

        public void SetCompleted(bool instant)
        {
            // instant is set before the trigger, so it is already in place when the animator
            // reacts to success or fail. SetCompleted(true) is used for objectives already
            // complete at spawn.
            animatorWrapper.SetBool(hash_instant, instant);
            animatorWrapper.SetTrigger(hash_success);
        }

        public void SetFailed(bool instant)
        {
            animatorWrapper.SetBool(hash_instant, instant);
            animatorWrapper.SetTrigger(hash_fail);
        }

		private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps one handler on the button
            // while the tile is active.
            button.SubscribeToSubmit(OnClick);
        }

        private void OnDisable()
        {
            button.UnsubscribeToSubmit(OnClick);
        }

        private void OnClick()
        {
            onClickedEvent(this);
        }


    }
}
