/*
 * A surface that melts: Melt marks it molten and swaps the frozen graphic for the molten one.
 * IsMolten has a private setter and only Melt sets it, so melting is one-way here.
 */
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
	public class Snow : Surface, IMeltable
	{
		[SerializeField]
		private Transform pipTransform;
		[SerializeField]
		private GameObject graphicFrozen;
		[SerializeField]
		private GameObject graphicMolten;

		public override Transform PipTransform
		{
			get { return pipTransform; }
		}

		public bool IsMolten { get; private set; }

		public void Melt(Node melter)
		{
			IsMolten = true;
			UpdateGraphics();
		}

		private void UpdateGraphics()
		{
			graphicFrozen.SetActive(!IsMolten);
			graphicMolten.SetActive(IsMolten);
		}
	}
}
