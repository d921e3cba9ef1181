using Core.Utils;
using UnityEngine;

namespace Core.Audio
{
    /// <summary>
    /// Plays the game's sound effects, loaded by name from Resources/Audio.
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        private const string SFX_FOLDER = "Audio/";

        private AudioSource m_audioSource;

        protected override void Init()
        {
            m_audioSource = gameObject.AddComponent<AudioSource>();
        }

        public void PlayOneShot(string sfxName)
        {
            m_audioSource.PlayOneShot(Resources.Load<AudioClip>(SFX_FOLDER + sfxName));
        }
    }
}
