using UnityEngine;
using UnityEngine.UI;

public class EllavioDebugText : MonoBehaviour
{
    // serialised fields
    [SerializeField] private Text m_text = null;

    // Config this instance of the debug text using the external class DebugTextConfig
    public void Config(EllavioDebugMenu.DebugTextConfig settings)
    {
        // Each call overwrites text, colour, size and alignment, so m_text must be assigned in the
        // inspector first.
        m_text.text = settings.m_textString;
        m_text.color = settings.m_colour;
        m_text.fontSize = settings.m_fontSize;
        m_text.alignment = settings.m_alignment;
    }
}
