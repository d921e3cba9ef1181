using UnityEngine;

namespace Core.Events
{
    /// <summary>
    /// All the messages to let the system know we've got a server result involving user data.
    /// </summary>
    public class InventoryEvents
    {
        /// <summary>
        /// Simple delegate for just telling others about something happening
        /// </summary>
        public delegate void BasicEvent();

        /// <summary>
        /// Accessor event called when the inventory is properly fetched. This is different to USER_EVENTS_CALLED since the user
        /// can still be INVALID even if the inventory is valid.
        /// </summary>
        public delegate void InventoryFetchedDelegate(bool fromCache);
        /// <summary>
        /// fromCache lets handlers tell a cached inventory from a fresh fetch.
        /// </summary>
        public static event InventoryFetchedDelegate InventoryFetched = null;

        public static void SendInventoryFetchedEvent(bool fromCache)
        {
            // Skipped when nothing is subscribed, because invoking a null event would throw.
            if (InventoryFetched != null)
                InventoryFetched(fromCache);
        }
    }
}
