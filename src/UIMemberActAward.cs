/*
 * Fills yesterday's guild activity panel: one rank row per top slot, the player's own row, and a
 * grid of reward icons. Activity rewards come before rank rewards in one combined list. Reward
 * controls are kept in m_Rewards, so each show reuses them, adds more when needed and hides the
 * rest.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// Yesterday's activity result of the guild: the top members, the player's place, and the
/// activity and rank rewards the player got.
/// </summary>
public class UIMemberActAward : MonoBehaviour
{
    public UIMemberRankItem[] TopRankItems;
    public UIMemberRankItem MyRankItem;
    public UI_GameItem RewardPrefab;
    public UIGrid RewardGrid;
    private List<UI_GameItem> m_Rewards = new List<UI_GameItem>();

    public void Show(MemberActAward award)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < TopRankItems.Length; ++i)
        {
            // Slots beyond the TopRanks count, or every slot when TopRanks is null, get null,
            // which UIMemberRankItem.Show turns into a hidden row.
            TopRankItems[i].Show(award.TopRanks != null && i < award.TopRanks.Count ? award.TopRanks[i] : null);
        }
        MyRankItem.Show(award.MyInfo);
        List<RewardItem> rewards = new List<RewardItem>();
        if (award.ActRewards != null) rewards.AddRange(award.ActRewards);
        if (award.RankRewards != null) rewards.AddRange(award.RankRewards);
        for (int i = 0; i < rewards.Count; ++i)
        {
            if (i >= m_Rewards.Count)
            {
                UI_GameItem item = Instantiate(RewardPrefab);
                RewardGrid.AddChild(item.transform);
                item.transform.localScale = Vector3.one;
                m_Rewards.Add(item);
            }
            ShowReward(m_Rewards[i], rewards[i]);
        }
        // Hides the extra controls; for example, 6 kept controls and 4 rewards hide indices 4 and
        // 5.
        for (int i = rewards.Count; i < m_Rewards.Count; ++i)
        {
            m_Rewards[i].gameObject.SetActive(false);
        }
        RewardGrid.Reposition();
    }

    /// <summary>
    /// An item reward shows the item, a token reward the token's icon.
    /// </summary>
    public static void ShowReward(UI_GameItem ctrl, RewardItem reward)
    {
        // Only an Item reward whose id is known gets item data; every other case takes the else
        // branch, which leaves the atlas unset.
        ItemData data = reward.type == RewardType.Item ? ItemDB.Instance.GetItemById(reward.value) : null;
        SItemData show = new SItemData();
        if (data != null)
        {
            show.ItemName = data.name;
            show.ItemSpriteName = data.icoName;
            show.Atals = data.atlas;
            show.HoldCount = reward.count;
        }
        else
        {
            show.ItemName = reward.type.ToString();
            show.ItemSpriteName = reward.type.ToString();
            // An Item reward with an unknown id shows its count. Other types show value as the
            // amount, so a non-item reward with value 500 shows 500.
            show.HoldCount = reward.type == RewardType.Item ? reward.count : reward.value;
        }
        ctrl.InitItem(show);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
