using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//This class defines the functionality of an xp debug page
//It must have at least one debug button
//It must also have information about itself, such as which page should be used as the back button
public class XPDebugPage : EllavioDebugPage
{
    // Protected and private methods
    // Adds an array of predefined button/action pairs to our list.
    protected override void AddFunctionButtonsToList()
    {
        // Each entry pairs a button label and colours with the method it runs when pressed.
        m_debugButtons.Add(new EllavioDebugMenu.DebugButtonConfig("Unlock All Items", UnlockAllItems, Color.red, Color.black));
        m_debugButtons.Add(new EllavioDebugMenu.DebugButtonConfig("Give 100 XP", GiveXP, Color.green, Color.black));
    }

    /// <summary>
    /// This page has no text strings, so the override adds nothing.
    /// </summary>
    protected override void AddTextStringsToList()
    {
    }

    // Public methods
    // Executes the "unlock" of all items - which just sends off a server transaction to unlock them.
    public void UnlockAllItems()
    {
        List<InventoryItemAccessor> itemAccessors = InventoryItemThemeManager.Instance.GetAllAccessors();
        for(int i = 0; i < itemAccessors.Count; i++)
        {
            KangaObjects.InventoryItem item = Kanga.Market.InventoryItemManager.Instance.GetInventoryItemWithClientID(itemAccessors[i].clientID);
            // Accessors with no inventory item for their client ID are skipped silently.
            if (item != null)
            {
                // Sends a quantity of 1 per item, so each press sends another transaction for
                // every item found.
                Kanga.MutationHistoryManager.Instance.DoInventoryTransaction(item.code, 1);
            }
        }
    }
    public void GiveXP()
    {
        Core.XP.XPManager.Instance.GiveXP(100);
    }    
}
