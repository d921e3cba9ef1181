using Core.Utils;
using Evrario.Utils;
using EvrarioObjects;
using UnityEngine;

namespace Evrario
{
    /// <summary>
    /// Loads the game's settings from the settings file and tells the game before its first frame.
    /// </summary>
    public class GameSettingsManager : MonoSingleton<GameSettingsManager>
    {
        private const string SETTINGS_FILE = "GameSettings";

        private GameSettings m_gameSettings;

        protected override void Init()
        {
            m_gameSettings = JSON.JsonDecode<GameSettings>(Resources.Load<TextAsset>(SETTINGS_FILE).text);
        }

        private void Start()
        {
            EvrarioEvents.SendGameSettingsUpdatedEvent();
        }

        public GameSettings GetGameSettings()
        {
            return m_gameSettings;
        }
    }
}
