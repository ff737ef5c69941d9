/*
 * Counts are cached per commodity Key. A read or an add first loads the stored count from
 * PlayerPrefs under "Inventory." plus that key, so additions build on the saved amount. Changes
 * stay in memory until Save writes them back.
 */
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Store
{
    /// <summary>
    /// Counts commodities in memory, read from PlayerPrefs on first use and written back on Save.
    /// </summary>
    public class SimpleInventoryService : IService, IInventory
    {
        private const string PREFS_PREFIX = "Inventory.";
        private readonly Dictionary<string, int> quantities = new Dictionary<string, int>();

        public CommodityQuantity GetCommodityQuantity(CommodityType commodityType)
        {
            return new CommodityQuantity(commodityType, Read(commodityType.Key));
        }

        public void AddCommodityQuantity(CommodityQuantity quantity)
        {
            string key = quantity.Type.Key;
            // Example: with 5 stored, adding 3 caches 8. A negative quantity subtracts from the
            // count.
            quantities[key] = Read(key) + quantity.Quantity;
        }

        public void Save()
        {
            foreach (KeyValuePair<string, int> pair in quantities)
            {
                // Writes every key read or added so far, including ones unchanged since they were
                // loaded.
                PlayerPrefs.SetInt(PREFS_PREFIX + pair.Key, pair.Value);
            }
        }

        private int Read(string key)
        {
            int quantity;
            if (!quantities.TryGetValue(key, out quantity))
            {
                // Caching the loaded value (0 when nothing is stored) means later reads skip
                // PlayerPrefs.
                quantity = quantities[key] = PlayerPrefs.GetInt(PREFS_PREFIX + key, 0);
            }
            return quantity;
        }
    }
}
