namespace Evrario
{
    /// <summary>
    /// All messages related to the game's settings
    /// </summary>
    public class EvrarioEvents
    {
        public delegate void GameEvent();

        /// <summary>
        /// This event is sent when the game's settings have been loaded.
        /// </summary>
        public static event GameEvent GameSettingsUpdated = null;

        public static void SendGameSettingsUpdatedEvent()
        {
            if (GameSettingsUpdated != null)
                GameSettingsUpdated();
        }
    }
}
