using Fenralor.Utils.Events;

namespace Game
{
	/// <summary>
	/// The mission was won; objectives judge the run on it.
	/// </summary>
	public class VictoryEvent : IEvent
	{
	}
}
