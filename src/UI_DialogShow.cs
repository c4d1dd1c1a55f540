using UnityEngine;

/// <summary>
/// The scenario's dialog box: the speaker's name and the line, which the typewriter reveals.
/// </summary>
public class UI_DialogShow : MonoBehaviour
{
    public UILabel SpeakerLabel;
    public GameObject SpeakerBg;
    public UILabel ContentLabel;
    public Typewriter ContentWriter;
    public int normalFontSize = 30;
    public int doubleFontSize = 26;

    /// <summary>
    /// isDouble marks a line two characters speak together, shown in the smaller size.
    /// </summary>
    public void UpdateDialog(DialogPassage data, Color wordsColor, bool isDouble)
    {
        bool hasSpeaker = !string.IsNullOrEmpty(data.speaker);
        SpeakerLabel.text = hasSpeaker ? data.speaker : string.Empty;
        if (SpeakerBg != null)
        {
            SpeakerBg.SetActive(hasSpeaker);
        }
        ContentLabel.color = wordsColor;
        ContentLabel.fontSize = isDouble ? doubleFontSize : normalFontSize;
        string content = data.content ?? string.Empty;
        if (ContentWriter != null)
        {
            ContentWriter.FullText = content;
        }
        else
        {
            ContentLabel.text = content;
        }
    }
}
