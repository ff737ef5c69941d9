/*
 * Copies a target's text into another field on each frame where the target's text has changed.
 */
namespace Game
{
	using UnityEngine;
	using UnityEngine.UI;

	public class MimicText : MonoBehaviour
	{
		[SerializeField]
		private Text mimicTarget;

		[SerializeField]
		private Text textField;

		private string mimickedText;

		private void OnEnable()
		{
			// Text present at enable is not copied until it changes.
			mimickedText = mimicTarget.text;
		}

		private void Update()
		{
			if (mimickedText == mimicTarget.text)
			{
				return;
			}

			mimickedText = mimicTarget.text;
			textField.text = mimickedText;
		}
	}
}
