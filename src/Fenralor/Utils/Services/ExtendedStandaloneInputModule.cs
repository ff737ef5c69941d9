using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenralor.Utils.Services
{
	/// <summary>
	/// The standalone input module, which can also hand a submit up the selection's parents: with
	/// ExecuteHierarchy set, the nearest object from the selection upwards that takes a submit gets
	/// it, so a selected part of a control (a label, a tab's frame) presses the control.
	/// </summary>
	public class ExtendedStandaloneInputModule : StandaloneInputModule
	{
		public bool ExecuteHierarchy { get; set; }

		protected override void Submit(GameObject selected, BaseEventData eventData)
		{
			if (ExecuteHierarchy)
			{
				ExecuteEvents.ExecuteHierarchy(selected, eventData, ExecuteEvents.submitHandler);
			}
			else
			{
				base.Submit(selected, eventData);
			}
		}
	}
}
