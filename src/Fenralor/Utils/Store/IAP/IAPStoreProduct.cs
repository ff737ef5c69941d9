namespace Fenralor.Utils.Store.IAP
{
    /// <summary>
    /// A product an IIAPStore is initialized with and can sell.
    /// </summary>
    public class IAPStoreProduct
    {
    }
}
