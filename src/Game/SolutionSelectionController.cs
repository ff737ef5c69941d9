using Fenralor.Utils.Events;

namespace Game
{
    /// <summary>
    /// The events of choosing a solution to play back: a free one, or one unlocked by watching an ad.
    /// </summary>
    public class SolutionSelectionController
    {
        public class SolutionUsedEvent : IEvent
        {
        }

        public class AdSolutionUsedEvent : IEvent
        {
        }
    }
}
