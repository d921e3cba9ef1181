/*
 * Pauses the game while open by setting time scale to 0 and muting the audio listener, then
 * restores both on close or back. A static flag and the ad manager's started state allow only one
 * instance at a time and none while an ad has started. Closing passes code 0 to the inherited
 * callback and clears the flag.
 */
using Core.Ads;
using Core.Audio;
using Core.Utils;
using UnityEngine;

public class PopupPausedAfterSoftReset : PopupBase
{
    #region Constants

    private const int POP_UP_CLOSED = 0;
    public const string PREFAB_NAME = "Prefabs/PopUps/PopupPausedAfterSoftReset";
    private const string MENU_SELECT_SFX = "MENU_SELECT";

    #endregion

    #region Private Fields

    private static bool s_showing;

    #endregion

    #region Public Static Methods

    /// <summary>
    /// The flag is static, so it outlives the instance and blocks further shows until
    /// OnClosePressed clears it.
    /// </summary>
    public static void TryToShow()
    {
        if (!MonoSingleton<AdsManager>.Instance.AdStarted && !s_showing)
        {
            ShowPopup<PopupPausedAfterSoftReset>(PREFAB_NAME, null);
            s_showing = true;
        }
    }

    #endregion

    #region Overrides
    
    protected override void Start()
    {
        Time.timeScale = 0;
        AudioListener.volume = 0f;
    }
    
    #endregion

    #region Public Methods

    public void OnClosePressed()
    {
        // Volume is restored before the one-shot sound so the sound is not muted.
        AudioListener.volume = 1;
        MonoSingleton<AudioManager>.Instance.PlayOneShot(MENU_SELECT_SFX);
        if (m_callback != null)
        {
            m_callback.Invoke(POP_UP_CLOSED);
        }

        // Time resumes at scale 1 regardless of what it was before this popup opened.
        Time.timeScale = 1;
        s_showing = false;
        Close();
    }

    protected override void OnBackPressed()
    {
        OnClosePressed();
    }

    #endregion
}
