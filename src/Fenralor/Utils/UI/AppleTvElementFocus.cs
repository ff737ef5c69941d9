using UnityEngine;

namespace Fenralor.Utils.UI
{
	/// <summary>
	/// Shows a focus highlight while its element has the remote's focus.
	/// </summary>
	public class AppleTvElementFocus : MonoBehaviour
	{
		[SerializeField] private GameObject focusHighlight;

		public void GainedFocus()
		{
			if (focusHighlight) focusHighlight.SetActive(true);
		}

		public void LostFocus()
		{
			if (focusHighlight) focusHighlight.SetActive(false);
		}
	}
}
