/*
 * On activation, disables this back-button navigation action when FirstTimeUserService says the
 * exit button should not be shown. Otherwise Disabled is left untouched.
 */
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class GeoStormBackButtonNavigationAction : BackButtonNavigationAction
	{
		public override void OnActivate()
		{
			var ftue = GlobalServiceLocator.Instance.Get<FirstTimeUserService>();
			if(!ftue.ShouldShowExitButton)
			{
				Disabled = true;
			}
		}
	}
}
