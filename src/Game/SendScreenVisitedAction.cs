/*
 * Node action that, when activated, reports its StateName as a visited screen through the globally
 * located AnalyticsTrackerService.
 */
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Services;

namespace Game
{
    public class SendScreenVisitedAction : Action
    {
        public SendScreenVisitedAction()
        {
        }

        public override void OnActivate()
        {
            GlobalServiceLocator.Instance.Get<AnalyticsTrackerService>().TrackScreenVisitedEvent( StateName );
        }
    }
}
