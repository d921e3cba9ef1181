using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one debug page at a time: a text for each text config of the page and a button for each button
/// config, made from the prefabs set in the inspector.
/// </summary>
public class EllavioDebugMenu : MonoBehaviour
{
    // A button's label, the action its click runs, and its colours.
    public class DebugButtonConfig
    {
        public string m_buttonText;
        public Action m_action;
        public Color m_buttonColour;
        public Color m_textColour;

        public DebugButtonConfig(string buttonText, Action action, Color buttonColour, Color textColour)
        {
            m_buttonText = buttonText;
            m_action = action;
            m_buttonColour = buttonColour;
            m_textColour = textColour;
        }
    }

    // The string and look of a debug text.
    public class DebugTextConfig
    {
        public string m_textString;
        public Color m_colour;
        public int m_fontSize;
        public TextAnchor m_alignment;
    }

    // serialised fields
    [SerializeField] private EllavioDebugText m_textPrefab = null;
    [SerializeField] private Button m_buttonPrefab = null;
    [SerializeField] private Transform m_content = null;

    private List<GameObject> m_shownItems = new List<GameObject>();

    // Replaces what is shown with the page's texts, then its buttons.
    public void ShowPage(EllavioDebugPage page)
    {
        for (int i = 0; i < m_shownItems.Count; i++)
        {
            Destroy(m_shownItems[i]);
        }
        m_shownItems.Clear();

        for (int i = 0; i < page.m_debugTexts.Count; i++)
        {
            EllavioDebugText debugText = Instantiate(m_textPrefab, m_content);
            debugText.Config(page.m_debugTexts[i]);
            m_shownItems.Add(debugText.gameObject);
        }
        for (int i = 0; i < page.m_debugButtons.Count; i++)
        {
            DebugButtonConfig config = page.m_debugButtons[i];
            Button button = Instantiate(m_buttonPrefab, m_content);
            button.GetComponent<Image>().color = config.m_buttonColour;
            Text label = button.GetComponentInChildren<Text>();
            label.text = config.m_buttonText;
            label.color = config.m_textColour;
            button.onClick.AddListener(config.m_action.Invoke);
            m_shownItems.Add(button.gameObject);
        }
    }
}
