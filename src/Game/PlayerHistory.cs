/*
 * PlayerGraphicsUpdater subscribes to the callback service's update event when it is built and,
 * each frame, matches the heavy-tool animator layer to whether the player's inventory holds a
 * Hammer. Dispose removes the subscription. PlayerHistory is an empty component.
 */
using UnityEngine;


namespace Game
{
	public class PlayerGraphicsUpdater : System.IDisposable
	{
		private Player player;
		private RuntimeAnimatorController normalController;
		private RuntimeAnimatorController floatingSurfaceController;
		private RuntimeAnimatorController swimController;
		private Fenralor.Utils.ICallbackService callbackService;

		public PlayerGraphicsUpdater(Player player, PlayerStartLocation playerStartLocation)
		{
			this.player = player;
			callbackService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.ICallbackService>();
			// Subscribed in the constructor; until Dispose is called the service keeps calling
			// Update.
			callbackService.UpdateEvent += Update;
		}

		private Inventory Inventory { get { return player.Inventory; } }
		private Fenralor.Utils.Animations.AnimatorWrapper AnimatorWrapper { get { return player.AnimatorWrapper; } }

		public void Dispose()
		{
			callbackService.UpdateEvent -= Update;
		}

		public void Update()
		{
			ManageLayers();
		}

		private void ManageLayers()
		{
			int heavyToolLayer = AnimatorWrapper.GetLayerIndex("HeavyToolLayer");

			// -1 means the player's animator has no layer of that name, so nothing is changed.
			if (heavyToolLayer == -1)
			{
				return;
			}


			bool hasHammer = this.Inventory.Has<Hammer>();
			
			// The layer is fully weighted with a Hammer and off without one, and the matching bool
			// is set with it.
			AnimatorWrapper.SetLayerWeight(heavyToolLayer, hasHammer ? 1 : 0);
			AnimatorWrapper.SetBool(AnimationConstants.HAS_HEAVY_TOOL_HASH, hasHammer);
		}
	}

	public class PlayerHistory : MonoBehaviour
	{
	}
}
