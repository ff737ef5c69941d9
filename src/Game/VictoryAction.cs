/*
 * Wins the game when this action activates, after base activation, through an injected game
 * service.
 */
namespace Game
{
	using UnityEngine;

	using Fenralor.Utils.GameService;
	using Fenralor.Utils.NodeCore;

    public class VictoryAction : Action
    {
		private GameService gameService;

		public VictoryAction() { }

		public void InjectDependencies( GameService gameService )
		{
			this.gameService = gameService;
		}

		public override void OnActivate()
		{
			base.OnActivate();

			// InjectDependencies must run first, or gameService is still null here.
			this.gameService.Win();
		}
    }
}
