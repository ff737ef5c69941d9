/*
 * Service factory that builds GlobalLocalizationParamsService without reading anything from the
 * service locator.
 */
using Fenralor.Utils.Services;
using Fenralor.Utils.Services.Internal;

namespace Game{
	public class GlobalLocalizationParamsServiceFactory : IServiceFactory<GlobalLocalizationParamsService>{
		/// <inheritdoc />
		public GlobalLocalizationParamsService Construct(IServiceLocator serviceLocator){
			return new GlobalLocalizationParamsService();
		}
	}
}
