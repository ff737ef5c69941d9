/*
 * Builds the game's debug menu and gives it the located UnityCallbackService, whose update event
 * the menu subscribes to.
 */
using Fenralor.Utils;
using Fenralor.Utils.DebugMenu;
using Fenralor.Utils.Services;

namespace Game
{
	public class GameDebugMenuServiceFactory : IServiceFactory<DebugMenuBaseGUIService>
	{
		public DebugMenuBaseGUIService Construct(IServiceLocator serviceLocator)
		{
			return new GameDebugMenuService(serviceLocator.Get<UnityCallbackService>());
		}
	}
}
