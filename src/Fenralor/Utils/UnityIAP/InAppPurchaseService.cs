/*
 * Declares an IService implementation with no fields, methods or construction logic of its own.
 */
using Fenralor.Utils.Services;

namespace Fenralor.Utils.UnityIAP
{
    public class InAppPurchaseService : IService
    {
        public InAppPurchaseService()
        {
        }
    }
}
