/*
 * Fills a boyfriend info panel with level text, name, favor stage icon, portrait and favor
 * progress from server and static data. OnEnable refreshes it from the logic controller's current
 * data whenever the panel is shown.
 */
using UnityEngine;

public class UIBoyfriendInfo : MonoBehaviour
{
    /// <summary>
    /// Level 3 formats as "LV3".
    /// </summary>
    public const string LEVEL_TMP = "LV{0}";

    [SerializeField]
    private BoyFriendCtrlVertical logicCtrl;
    [SerializeField]
    private UILabel boyfriendNameLabel;

    [SerializeField]
    private UILabel favorLevelLabel;

    [SerializeField]
    private UISprite favorStageSprite;

    [SerializeField]
    private UISprite portraitSprite;

    [SerializeField]
    private UISlider favorProgress;

    public void ShowInfo(BoyFriendNetData netData, BoyFriendData staticData)
    {
        // Stops when CheckField rejects a required input. The level label and portrait are
        // optional and are skipped when unassigned.
        if (!GlobalFunc.CheckField("UIBoyfriendInfo.ShowInfo", netData, staticData, FavorStageDB.Instance))
            return;

        if (favorLevelLabel != null)
        {
            favorLevelLabel.text = string.Format(LEVEL_TMP, netData.FavorLevel);
        }
        boyfriendNameLabel.text = staticData.Name;
        var stageInfo = FavorStageDB.Instance.GetFavorStageInfo(netData.CurFavorStage);
        if (stageInfo != null)
        {
            favorStageSprite.spriteName = stageInfo.IconName;
        }
        var favorLevel = FavorLevelDB.Instance.GetFavorLevel(netData.FavorLevel);
        if (favorLevel != null)
        {
            // Cast to float to avoid integer division. For example, a degree of 30 against a level
            // total of 120 gives 0.25.
            favorProgress.value = (float)netData.FavorDegree / favorLevel.FavorDegree;
        }
        if (portraitSprite != null)
        {
            portraitSprite.spriteName = staticData.Portrait;
        }
    }

    private void OnEnable()
    {
        if (logicCtrl != null && logicCtrl.CurNetData != null)
        {
            ShowInfo(logicCtrl.CurNetData, logicCtrl.CurStaticData);
        }
    }
}
