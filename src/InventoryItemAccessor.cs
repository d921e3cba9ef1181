using UnityEngine;

/// <summary>
/// Ties a themed item to its inventory item through the item's client ID.
/// </summary>
public class InventoryItemAccessor : MonoBehaviour
{
    public string clientID;
}
