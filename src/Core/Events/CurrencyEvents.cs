using UnityEngine;

namespace Core.Events
{
    /// <summary>
    /// All messages related to currency events
    /// </summary>
    public class CurrencyEvents
    {

        /// <summary>
        /// Event when our currency is updated to a new amount. Probably in memory cache amount since the server might not have been contacted just yet.
        /// </summary>
        public static event System.Action<int> CurrencyUpdated = null;

        public static void SendEventCurrencyUpdate(int newValue)
        {
            // The null check skips sending when nothing is subscribed, since invoking a null event
            // throws.
            if (CurrencyUpdated != null)
                CurrencyUpdated(newValue);
        }
    }
}
