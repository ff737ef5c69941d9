/*
 * Decides whether an error counts as resolved, with the service locator at hand.
 */
using Fenralor.Utils.Services;
namespace Fenralor.Utils.ErrorHandling
{
    public interface IPopupErrorResolutionChecker
	{
		bool EvaluateErrorResolved(Error error, IServiceLocator serviceLocator);
	}
}
