/*
 * Reads and adds commodity quantities by type, and saves the inventory.
 */
namespace Fenralor.Utils.Store
{
    public interface IInventory
    {
        CommodityQuantity GetCommodityQuantity(CommodityType commodityType);
        void AddCommodityQuantity(CommodityQuantity quantity);
        void Save();
    }
}
