/*
 * Ties a toggle to one love-note type. It registers on the toggle's change event in Awake.
 * Selecting the toggle enlarges its label to 26 and asks loveNoteCtrl to show that type;
 * deselecting returns the label to 22.
 */
using UnityEngine;
using Protocols;

public class UI_LoveNoteToggleObjects : MonoBehaviour
{
    [SerializeField]
    private ELoveNoteType m_NoteType;
    [SerializeField]
    private UILoveNoteCtrlVertical loveNoteCtrl = null;

    [SerializeField]
    private UILabel m_NameLabel = null;

    void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        EventDelegate.Add(toggle.onChange, OnToggleChanged);
    }

    /// <summary>
    /// Reads the value from UIToggle.current, so it is meant to run inside the toggle's change
    /// event. A disabled component always gets the small font and shows no notes.
    /// </summary>
    public void OnToggleChanged()
    {
        bool val = UIToggle.current.value;
        if (enabled && val)
        {
            m_NameLabel.fontSize = 26;

            if (loveNoteCtrl != null)
                loveNoteCtrl.ShowLoveNote(m_NoteType);
        }
        else
        {
            m_NameLabel.fontSize = 22;
        }
    }
}
