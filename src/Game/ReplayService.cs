using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;

namespace Game
{
	/// <summary>
	/// Plays the loaded mission again (retry): RetryEvent goes out first, so the move and objective
	/// trackers go back to their counts at the player's last checkpoint, then the level is loaded
	/// again.
	/// </summary>
	public class ReplayService : IService
	{
		private readonly GameService gameService;
		private readonly GlobalEvents globalEvents;

		/// <summary>
		/// True while the mission being played was started by a replay.
		/// </summary>
		public bool IsReplay { get; private set; }

		public float Progress
		{
			get { return gameService.Progress; }
		}

		public ReplayService(GameService gameService, GlobalEvents globalEvents)
		{
			this.gameService = gameService;
			this.globalEvents = globalEvents;
			gameService.OnMissionStartedEvent += (mission, isRetry) => IsReplay = isRetry;
		}

		public void Replay()
		{
			globalEvents.Invoke(new RetryEvent());
			gameService.Retry();
		}
	}
}
