/*
 * Swaps the event system's input module once this action's dependencies arrive. Any
 * StandaloneInputModule is removed, and then an ExtendedStandaloneInputModule is required in its
 * place.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Services;

namespace Game
{
	public class AddInputModuleAction : Fenralor.Utils.NodeCore.Action
	{
		public void InjectDependencies(UnityEventSystemService eventSystemService)
		{
			StandaloneInputModule inputModule = eventSystemService.GetInputModule<StandaloneInputModule>();

			if (inputModule != null)
			{
				eventSystemService.RemoveInputModule<StandaloneInputModule>();
			}

			eventSystemService.RequireInputModule<ExtendedStandaloneInputModule>();
		}
	}
}
