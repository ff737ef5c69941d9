/*
 * Builds the LocalDataManager service for the service locator. It reads the save-game DataHashKey
 * from the Configuration service and passes that key to the manager's constructor.
 */
namespace Fenralor.Utils.Data
{
    using Config;
    using Fenralor.Utils.Services;

    public class LocalDataManagerServiceFactory : IServiceFactory<LocalDataManager>
    {
        public LocalDataManagerServiceFactory()
        {
        }

        public LocalDataManager Construct(IServiceLocator serviceLocator)
        {
            var configurationService = serviceLocator.Get<Configuration>();
            var dataHashKey = configurationService.GetConfigurationData<ConfigDataSaveGame>().DataHashKey;
            return new LocalDataManager(dataHashKey);
        }
    }
}
