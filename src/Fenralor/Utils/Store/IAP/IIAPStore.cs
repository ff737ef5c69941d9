/*
 * An in-app purchase store service that is initialized with products. Initializing, purchasing and
 * restoring each report success through a bool callback.
 */
using System;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Store.IAP
{
    public interface IIAPStore : IService
    {
        bool IsAvailable { get; }
        void Initialize(IAPStoreProduct[] products, Action<bool> callback);
        void PurchaseProduct(IAPStoreProduct product, Action<bool> callback);
        void RestorePurchases(Action<bool> callback = null);
    }
}
