using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A page of the debug menu: on Awake the page fills its lists once, and the menu shows them.
/// </summary>
public abstract class EllavioDebugPage : MonoBehaviour
{
    public List<EllavioDebugMenu.DebugButtonConfig> m_debugButtons = new List<EllavioDebugMenu.DebugButtonConfig>();
    public List<EllavioDebugMenu.DebugTextConfig> m_debugTexts = new List<EllavioDebugMenu.DebugTextConfig>();

    private void Awake()
    {
        AddFunctionButtonsToList();
        AddTextStringsToList();
    }

    protected abstract void AddFunctionButtonsToList();

    protected abstract void AddTextStringsToList();
}
