/*
 * Holds the store product identifiers for the full-game unlock in one public static string array
 * that callers can read or index.
 */
namespace Fenralor.Utils.UnityIAP {
	public class ProductIdConstants
	{

		public ProductIdConstants ()
		{
		}

		/// <summary>
		/// Index 0 is the base identifier, and indices 1 to 9 append a matching numeric suffix.
		/// </summary>
		public static string[] PRODUCT_UNLOCK_FULL_GAME = {
			"com.jalravik.geostorm.unlock.full.game", 
			"com.jalravik.geostorm.unlock.full.game.1",
			"com.jalravik.geostorm.unlock.full.game.2",
			"com.jalravik.geostorm.unlock.full.game.3",
			"com.jalravik.geostorm.unlock.full.game.4",
			"com.jalravik.geostorm.unlock.full.game.5",
			"com.jalravik.geostorm.unlock.full.game.6",
			"com.jalravik.geostorm.unlock.full.game.7",
			"com.jalravik.geostorm.unlock.full.game.8",
			"com.jalravik.geostorm.unlock.full.game.9"
		}

		;
	}
}
