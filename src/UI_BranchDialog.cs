/*
 * Fills one button per choice up to the number of buttons and hides the rest; a click records the
 * choice's index and makes the scenario jump to the tag at that index.
 */
using System.Collections.Generic;
using Otome;
using UnityEngine;

/// <summary>
/// Shows a branch command's choices as buttons; the one clicked sets the answer and goes on at
/// its tag.
/// </summary>
public class UI_BranchDialog : MonoBehaviour
{
    public List<GameObject> ChoiceButtons = new List<GameObject>();
    public List<UILabel> ChoiceLabels = new List<UILabel>();
    private CommandInsertBrance m_Data;

    public void UpdateInfo(CommandInsertBrance data)
    {
        m_Data = data;
        string[] choices = data.Choices;
        for (int i = 0; i < ChoiceButtons.Count; ++i)
        {
            bool show = i < choices.Length;
            ChoiceButtons[i].SetActive(show);
            if (!show)
            {
                continue;
            }
            ChoiceLabels[i].text = choices[i];
            // Each listener captures its own copy of i, so every button reports its own index
            // rather than the loop's last.
            int index = i;
            UIEventListener.Get(ChoiceButtons[i]).onClick = go => OnChoiceClick(index);
        }
    }

    public void OnChoiceClick(int index)
    {
        // With no data, or a choice without a matching tag, the click does nothing and the dialog
        // stays open.
        string[] tags = m_Data != null ? m_Data.Tags : new string[0];
        if (index >= tags.Length)
        {
            return;
        }
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        gameObject.SetActive(false);
        ScenarioController.Instance.BranchAnswerID = index;
        ScenarioController.Instance.SwitchToTag(tags[index], true);
    }
}
