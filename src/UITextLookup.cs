using System.Collections.Generic;
using Evrario.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows on the Text beside it the text that the game's text table holds for a key.
/// </summary>
public class UITextLookup : MonoBehaviour
{
    private const string TEXT_TABLE = "Text/TextTable";

    public void SetText(string key)
    {
        Dictionary<string, string> table = JSON.JsonDecode<Dictionary<string, string>>(Resources.Load<TextAsset>(TEXT_TABLE).text);
        GetComponent<Text>().text = table[key];
    }
}
