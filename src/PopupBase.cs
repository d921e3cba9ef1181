using System;
using System.Collections.Generic;
using Core.Events;
using UnityEngine;

/// <summary>
/// Base of the popups: ShowPopup makes one from its prefab, and the OS back button goes to the popup
/// opened last.
/// </summary>
public class PopupBase : MonoBehaviour
{
    private static readonly List<PopupBase> s_openPopups = new List<PopupBase>();

    protected Action<int> m_callback;

    public static T ShowPopup<T>(string prefabPath, Action<int> callback) where T : PopupBase
    {
        T popup = Instantiate(Resources.Load<GameObject>(prefabPath)).GetComponent<T>();
        popup.m_callback = callback;
        return popup;
    }

    public static bool IsTherePopupActive()
    {
        return s_openPopups.Count > 0;
    }

    private void Awake()
    {
        s_openPopups.Add(this);
        GeneralEvents.SystemBackPressed += HandleSystemBackPressed;
    }

    private void OnDestroy()
    {
        s_openPopups.Remove(this);
        GeneralEvents.SystemBackPressed -= HandleSystemBackPressed;
    }

    protected virtual void Start()
    {
    }

    private void HandleSystemBackPressed()
    {
        // Popups subscribe in the order they open, so the last one opened is the last to be asked.
        if (s_openPopups[s_openPopups.Count - 1] == this)
        {
            OnBackPressed();
        }
    }

    protected virtual void OnBackPressed()
    {
        Close();
    }

    protected void Close()
    {
        Destroy(gameObject);
    }
}
