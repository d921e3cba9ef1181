using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

/// <summary>
/// Holds the theme's item accessors, as set in the scene.
/// </summary>
public class InventoryItemThemeManager : MonoSingleton<InventoryItemThemeManager>
{
    [SerializeField]
    private List<InventoryItemAccessor> m_accessors = new List<InventoryItemAccessor>();

    protected override void Init()
    {
    }

    public List<InventoryItemAccessor> GetAllAccessors()
    {
        return m_accessors;
    }
}
