/*
 * Answers unlock queries for the full game and for hints, and both return true for every caller.
 */
using Fenralor.Utils.Services;

namespace Game
{
	public class GameInAppPurchaseService : IService
	{
		public GameInAppPurchaseService()
		{
		}

		public bool HasFullGameUnlocked()
		{
			return true;
		}

		public bool HasHintsUnlocked()
		{
			return true;
		}
	}
}
