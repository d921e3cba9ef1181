/*
 * Keeps a fixed-size ring of the most recent log lines and shows them, oldest first, in a UI Text.
 * The static Log method sends messages to the most recently awoken instance, which Awake registers
 * and OnDestroy clears. Calls to Log are compiled in only when one of its two conditional symbols
 * is defined. The press handlers play Animator states.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

public class MiniDebugConsole : MonoBehaviour
{
    // Public member variables
    public enum DebugColor {white, lime, red, blue };

    // Private member variables
    static MiniDebugConsole s_currentInstance;

    // Serialised member variables
    [SerializeField]
    Text m_text = null;

    [SerializeField]
    int m_bufferSize = 26;

    // Private member variables  
    Animator m_animator;
    string[] m_buffer;
    int m_head;
    int m_linecounter = 1;

    // Unity Functions

    private void Awake()
    {
        s_currentInstance = this;
        m_animator = GetComponent<Animator>();
        m_buffer = new string[m_bufferSize];
        m_text.text = string.Empty;
    }

    void OnDestroy()
    {
        // This check stops an older console that is being destroyed from clearing a newer
        // instance's registration.
        if (s_currentInstance == this)
        {
            s_currentInstance = null;
        }
    }

    // Private member functions

    void AddString(string debugString)
    {
        m_buffer[m_head] = m_linecounter + ">" + debugString;
        // The head wraps around. For example, with a size of 26, after slot 25 is written the head
        // returns to 0, so the oldest line is overwritten next.
        m_head = (m_head + 1) % m_bufferSize;

        m_linecounter += 1; // no harm in counting to infinity.

        WriteBuffer();
    }

    void WriteBuffer()
    {
        string text = string.Empty;
        int currentPosition;
        for (int i = 0; i < m_bufferSize; i++)
        {
            // The head always points at the slot to be written next, which is the oldest one, so
            // starting there lists lines from oldest to newest.
            currentPosition = (m_head + i) % m_bufferSize;

            string currentResult = m_buffer[currentPosition];
            if (string.IsNullOrEmpty(currentResult) == false)
            {
                text += currentResult;

                // The last slot gets no trailing newline.
                if (i < (m_bufferSize - 1))
                {
                    text += "\n";
                }
            }
        }
        m_text.text = text;
    }

    // Public member functions

    public void OnPressedDown()
    {
        m_animator.Play("Intro");
    }

    public void OnPressedUp()
    {
        m_animator.Play("Outro");
    }

    public void OntestPressed()
    {
        
    }

    [Conditional("CANDIDATE_DEBUG"), Conditional("NOT_SERVER_ENVIROMENT_CANDIDATE")]
    public static void Log(string debugString, DebugColor color = DebugColor.white)
    {
        if (s_currentInstance != null)
        {
            // White messages are left untagged. Other colours use the enum name as a rich-text
            // colour, so red becomes <color=red>.
            if (color != DebugColor.white)
            {
                string colorName = color.ToString();
                debugString = "<color="+ colorName +">"+ debugString +"</color>";
            }
            s_currentInstance.AddString(debugString);
        }
    }
}
