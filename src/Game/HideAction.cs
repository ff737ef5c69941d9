/*
 * Scene-flow action that hides or shows everything registered with HideService when the action
 * activates or deactivates. A serialized list of trigger and flag pairs decides which.
 */
using UnityEngine;
using Fenralor.Utils.NodeCore;
using System;
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Injection;

namespace Game
{
	public class HideAction : Fenralor.Utils.NodeCore.Action
	{
		[Serializable]
		public class HideOptions
		{
			public ActionTriggers ActionTrigger;
			public bool Hide;
		}

		[SerializeField]
		private List<HideOptions> hideOptions;

		private HideService hideService;

		public void InjectDependencies(HideService hideService)
		{
			this.hideService = hideService;
		}

		public override void OnActivate()
		{
			base.OnActivate();
			Apply(ActionTriggers.OnActivate);
		}

		public override void OnDeactivate()
		{
			base.OnDeactivate();
			Apply(ActionTriggers.OnDeactivate);
		}

		private void Apply(ActionTriggers trigger)
		{
			// Every entry whose trigger matches is applied in list order, so with conflicting
			// entries the last one decides. If nothing matches, visibility is left as it is.
			for (int i = 0; i < hideOptions.Count; i++)
			{
				if (hideOptions[i].ActionTrigger == trigger)
				{
					if (hideOptions[i].Hide)
					{
						hideService.Hide();
					}
					else {
						hideService.Show();
					}
				}
			}
		}
	}
}
