/*
 * Collects a typed comment with the chosen color and size, tags it with the scenario's current
 * level, part and passage, and hands it to the controller, which also closes the panel.
 */
using Protocols;
using UnityEngine;

/// <summary>
/// The panel where the player types a comment on the current passage.
/// </summary>
public class UI_Barrage : MonoBehaviour
{
    public GameObject SendView;
    public UIInput ContentInput;
    public BarrageController Controller;
    public SubtitleColor FontColor = SubtitleColor.white;
    public SubtitleFontSize FontSize = SubtitleFontSize.middle;

    public void SetSendView(bool isShow)
    {
        SendView.SetActive(isShow);
        if (isShow)
        {
            // Showing the panel starts from an empty input, so the last comment's text doesn't
            // reappear.
            ContentInput.value = string.Empty;
        }
    }

    public void OnClickSend()
    {
        ScenarioController scenario = ScenarioController.Instance;
        SubtitleInfo info = new SubtitleInfo();
        info.ScenarioID = scenario.LevelID;
        // Part and passage ids travel as ushort.
        info.PartID = (ushort)scenario.PartId;
        info.PassageID = (ushort)scenario.PassageId;
        info.Subtitle = ContentInput.value.Trim();
        info.Color = FontColor;
        info.FontSize = FontSize;
        Controller.AddContent(info);
        Controller.HideSendView();
    }

    public void OnClickClose()
    {
        Controller.HideSendView();
    }
}
