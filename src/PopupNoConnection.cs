/*
 * Shows a no-connection popup whose body text can be swapped for another lookup key and whose
 * header text is replaced at start with a fixed literal. Closing plays the menu select sound,
 * passes code 0 to the callback inherited from PopupBase if one is set, then closes.
 */
using Core.Audio;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PopupNoConnection : PopupBase
{
    #region Constants

    private const int POP_UP_CLOSED = 0;
    public const string PREFAB_NAME = "Prefabs/PopUps/PopUpNoConnection";
    private const string MENU_SELECT_SFX = "MENU_SELECT";

    #endregion

    #region Inspector Variables

    [SerializeField]
    private UITextLookup m_bodyTextUILookup;

    #endregion

    #region Public Methods

    /// <summary>
    /// A null or empty key, or an unassigned lookup, leaves the body text as set in the prefab.
    /// </summary>
    public void Init(string textOverrideKey = null)
    {
        if (!string.IsNullOrEmpty(textOverrideKey) && m_bodyTextUILookup != null)
        {
            m_bodyTextUILookup.SetText(textOverrideKey);
        }
    }

    public void OnClosePressed()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(MENU_SELECT_SFX);
        if (m_callback != null)
        {
            m_callback.Invoke(POP_UP_CLOSED);
        }

        Close();
    }
    #endregion


    /// <summary>
    /// Scans every child Text component and logs each name, but only overwrites the text of those
    /// named TextHeader.
    /// </summary>
    private void Start()
    {
        Text[] textsArr =  this.transform.GetComponentsInChildren<Text>();
        for (int i = 0; i < textsArr.Length; i++)
        {
            Debug.Log("无连接="+textsArr[i].name);
            if (textsArr[i].name== "TextHeader")
            {
                textsArr[i].text = "无广告";
            }
        }
    }
}
