/*
 * Checks a requirement and returns the outcome as a transaction result.
 */
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Store
{
    public interface IRequirementChecker<T> where T : IRequirement
    {
        TransactionResult PerformCheck(T requirement);
    }
}
