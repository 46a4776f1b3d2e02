/*
 * Holds the player's bought items by product id. A second purchase for an id replaces the earlier
 * item, and AdvertisementManager treats a held remove-ads id as ads bought off.
 */
using System.Collections.Generic;
using LanvaTia.App.Core.Data;

namespace App.Core.Purchasing
{
    /// <summary>
    /// The player's purchases, keyed by product id.
    /// </summary>
    public class PlayerInventory : IProfileData
    {
        public Dictionary<string, InventoryItem> purchases = new Dictionary<string, InventoryItem>();

        public void AddPurchase(string productId, InventoryItem item)
        {
            purchases[productId] = item;
        }

        public void RemoveAllPurchase()
        {
            purchases.Clear();
        }
    }
}
