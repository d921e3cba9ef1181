using UnityEngine;

namespace Core.Events
{
    public class GeneralEvents
    {
        /// <summary>
        /// Parameterless delegate shared by the three events below, so handlers get no data and
        /// must read state themselves.
        /// </summary>
        public delegate void GameEvent();

        /// <summary>
        /// This event sent when the back button of the OS has been pressed.
        /// </summary>
        public static event GameEvent SystemBackPressed = null;
        /// <summary>
        /// Send alert that the OS back button has been pressed on the device.
        /// </summary>
        public static void SendSystemBackPressedEvent()
        {
            // Each sender in this class does nothing when no handler is subscribed.
            if (SystemBackPressed != null)
                SystemBackPressed();
        }

        public static event GameEvent FacebookAccountSwapped = null;

        public static void SendFacebookAccountSwappedEvent()
        {
            if (FacebookAccountSwapped != null)
                FacebookAccountSwapped();
        }

        public static event GameEvent SlowDeviceChecked = null;

        public static void SendSlowDeviceCheckedEvent()
        {
            if (SlowDeviceChecked != null)
                SlowDeviceChecked();
        }
    }
}
