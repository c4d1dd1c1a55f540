/*
 * Shows one completion reward entry. The title comes from the level table for Level rewards and
 * from the chapter table for any other type, and the rewards are shown in a grid built on first
 * use.
 */
using UnityEngine;
using Protocols;
using Otome.SocialDatas;

/// <summary>
/// 章节奖励项
/// </summary>
public class UISociatyCompleteAwardItem : MonoBehaviour
{
    public UILabel titleLab;
    public UIGrid itemGrid;
    public UI_CommonDisplayItem itemPrefab;
    public GridShowInfo<UI_CommonDisplayItem, RewardItem> itemGridInfo;

    void InitGrid() {
        if (itemGridInfo == null) {
            itemGridInfo = new GridShowInfo<UI_CommonDisplayItem, RewardItem>(itemPrefab, itemGrid, null);
            itemGridInfo.InitCallback = (item ,info) => {
                item.InitItem(info);
            };
        }
    }

    public void InitItem(GuildMapRewardType rewardType, GuildMapReward mapReward) {
        InitGrid();
        string titleName = string.Empty;
        if (rewardType == GuildMapRewardType.Level)
        {
            SociatyLevelData levelData = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(mapReward.Id);
            titleName = levelData == null ? string.Empty : levelData.Name;
            // A missing table row leaves the title empty, while a row with an empty name shows the
            // fixed placeholder text.
            if (levelData != null && string.IsNullOrEmpty(levelData.Name)) titleName = "levelName is null";
        }
        else
        {
            SocialChapterData chapterData = SingletonVirtualDataBase<SocailChapterDB>.Instance.GetLocalChapterDataById(mapReward.Id);
            titleName = chapterData == null ? string.Empty : chapterData.Name;
            if (chapterData != null && string.IsNullOrEmpty(chapterData.Name)) titleName = "levelName is null";
        }
        titleLab.text = titleName;
        UI_CommonLogic.ShowScrollGrid(itemGridInfo, mapReward.Rewards);
    }
}
