using Fenralor.Utils.Services;

namespace Fenralor.Utils.Flow
{
    /// <summary>
    /// Builds the PopupService from the configurations of the popup configuration library.
    /// </summary>
    public class PopupServiceFactory : IServiceFactory<PopupService>
    {
        public PopupService Construct(IServiceLocator serviceLocator)
        {
            return new PopupService(serviceLocator.Get<IPopupConfigurationLibrary>().Configuration);
        }
    }
}
