// Game server client stand-in: the server and its client can't be had here. It holds the inventory items
// that the host gives it; each transaction is recorded in the history and applied to that item's quantity.
using System.Collections.Generic;
using KangaObjects;

namespace KangaObjects
{
    public class InventoryItem
    {
        public string code;
        public string clientID;
        public int quantity;
    }
}

namespace Kanga.Market
{
    public class InventoryItemManager
    {
        public static InventoryItemManager Instance { get; set; } = new InventoryItemManager();

        public readonly List<InventoryItem> items = new List<InventoryItem>();

        public InventoryItem GetInventoryItemWithClientID(string clientID)
        {
            return items.Find(item => item.clientID == clientID);
        }
    }
}

namespace Kanga
{
    public class MutationHistoryManager
    {
        public static MutationHistoryManager Instance { get; set; } = new MutationHistoryManager();

        public readonly List<KeyValuePair<string, int>> history = new List<KeyValuePair<string, int>>();

        public void DoInventoryTransaction(string code, int quantity)
        {
            history.Add(new KeyValuePair<string, int>(code, quantity));
            Market.InventoryItemManager.Instance.items.Find(item => item.code == code).quantity += quantity;
        }
    }
}
