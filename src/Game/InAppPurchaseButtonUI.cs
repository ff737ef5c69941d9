using UnityEngine;

namespace Game
{
	/// <summary>
	/// Class that handles the turning off of the iAP button component if no iAP is implemented in the project. 
	/// </summary>

	public class InAppPurchaseButtonUI : MonoBehaviour {

		[SerializeField]
		private GameObject purchaseRoot;

		/// <summary>
		/// The purchase button is always hidden when the component wakes, whatever its scene state.
		/// </summary>
		protected void Awake(){	purchaseRoot.SetActive (false);}
	}
}
