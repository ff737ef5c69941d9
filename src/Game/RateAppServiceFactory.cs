namespace Game
{
	using Fenralor.Utils;
	using Fenralor.Utils.Data;
	using Fenralor.Utils.Services;
	using Fenralor.Utils.Services.Internal;

	/// <summary>
	///     Factory for creating a RateAppService...
	/// </summary>
	public class RateAppServiceFactory : IServiceFactory<RateAppService>
    {
        /// <summary>
        ///     Constructor for the RateAppServiceFactory.
        /// </summary>
        public RateAppServiceFactory()
        {
        }

        /// <summary>
        ///     Construct the RateAppService using game services.
        /// </summary>
        /// <param name="serviceLocator">Service locator.</param>
        /// <returns>The RateAppService, a thing which manages the rating of the App.</returns>
        public RateAppService Construct(IServiceLocator serviceLocator)
        {
            // The service's data row is the "rateData" packet from the same LocalDataManager.
            // Because of that, Save in the service writes this row back.
            return new RateAppService(
				serviceLocator.Get<LocalDataManager>(),
				serviceLocator.Get<LocalDataManager>().GetDataPacket("rateData"),
				serviceLocator.Get<CoroutineService>(),
                serviceLocator.Get<MissionDatabase>(),
                serviceLocator.Get<TimePlayedTrackerService>());
        }
    }
}
