/*
 * Builds the funnel tracker from the service locator. It loads the analytics DataPacket from
 * LocalDataManager under the base class's packet id and passes both that packet and the same
 * manager in, so the tracker's setters save back the packet it was loaded from. The other
 * dependencies are fetched from the locator in constructor order.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Data;
using Fenralor.Utils.Services.Internal;

namespace Game
{
    public class AnalyticsFirstTimeUserFunnelTrackerServiceFactory : IServiceFactory<AnalyticsFirstTimeUserFunnelTrackerService>
    {

        public AnalyticsFirstTimeUserFunnelTrackerService Construct( IServiceLocator serviceLocator )
        {
            var localDataManager = serviceLocator.Get<LocalDataManager>();
            var analyticsData = localDataManager.GetDataPacket( BaseAnalyticsTrackerService.ANALYTICS_DATA_PACKET_ID, true );

            return new AnalyticsFirstTimeUserFunnelTrackerService(
                localDataManager,
                analyticsData,
                serviceLocator.Get<Player>(),
                serviceLocator.Get<GameService>(),
                serviceLocator.Get<GlobalEvents>(),
                serviceLocator.Get<MissionDatabase>(),
                serviceLocator.Get<MissionTrackerService>(),
                serviceLocator.Get<MissionSelectionService>(),
                serviceLocator.Get<AdTimerService>()
            );
        }
    }
}
