/*
 * Fills one ability row for a favor stage: level range, stage icon and description text. The icon
 * colour marks the stage against the player's current stage. If FavorStageDB is unavailable,
 * nothing is set and the row stays as it was.
 */
using UnityEngine;
using Protocols;

public class UI_AbilityItem : MonoBehaviour
{
    [SerializeField]
    private UILabel levelRangeLabel = null;
    [SerializeField]
    private UILabel contentLabel = null;
    [SerializeField]
    private UISprite favorStage = null;

    public void InitAbilityItem(FavorStage curStage, FavorStage stage, string content)
    {
        if (!GlobalFunc.CheckField("UI_AbilityItem.InitAbilityItem", new object[] { FavorStageDB.Instance }))
        {
            return;
        }

        // Missing stage data skips the range and icon, but the content is still set and the row
        // shown.
        FavorStageData favorStageInfo = FavorStageDB.Instance.GetFavorStageInfo(stage);
        if (favorStageInfo != null)
        {
            levelRangeLabel.text = string.Format(GameConstDB.Instance.GetConstByKey("LevelRange"), favorStageInfo.MinLevel, favorStageInfo.MaxLevel);
            favorStage.spriteName = favorStageInfo.IconName;
            favorStage.MakePixelPerfect();
            // Later stages are gray, the current stage is red, and earlier stages are white.
            if (stage > curStage)
            {
                favorStage.color = Color.gray;
            }
            else if (stage == curStage)
            {
                favorStage.color = Color.red;
            }
            else
            {
                favorStage.color = Color.white;
            }
        }

        contentLabel.text = content;
        gameObject.SetActive(true);
    }
}
