/*
 * Shows one level's reward row: its number, a lock mark while the server's item isn't enabled, and
 * its rewards from the local table; a click passes that table row to DoDrawRewardCallback.
 */
using System;
using UnityEngine;

/// <summary>
/// One level-progress reward row; the controller decides what a click does by the row's state.
/// </summary>
public class UILevelRewardItem : MonoBehaviour
{
    public UILabel LevelLabel;
    public UI_GameItem[] RewardItems;
    public GameObject LockMark;
    public Action<LevelProgress> DoDrawRewardCallback;
    private LevelProgress m_Progress;

    public void InitLevelRewardItem(Protocols.LevelRewardItem item)
    {
        m_Progress = LevelProgressDB.Instance.GetLevelProgressById(item.level);
        LevelLabel.text = item.level.ToString();
        LockMark.SetActive(!item.enable);
        // A level missing from LevelProgressDB shows no rewards, and clicking it does nothing.
        var rewards = m_Progress != null ? m_Progress.RewardInfoItems() : null;
        for (int i = 0; i < RewardItems.Length; ++i)
        {
            // Cells past the reward count are hidden; rewards past the cell count aren't shown.
            bool show = rewards != null && i < rewards.Count;
            RewardItems[i].gameObject.SetActive(show);
            if (show)
            {
                UIMemberActAward.ShowReward(RewardItems[i], rewards[i]);
            }
        }
        gameObject.SetActive(true);
    }

    public void OnClickDraw()
    {
        if (m_Progress != null && DoDrawRewardCallback != null)
        {
            DoDrawRewardCallback(m_Progress);
        }
    }
}
