/*
 * Shows a page of map rewards of one type in a wrap list, titled with the reward count. ShowPage
 * stores the type and the list, and the item callback, ShowAward, GetAddExpValue and OnDrawClick
 * read them later, so ShowPage needs to run first. ShowAward merges all rewards' items into one
 * list for the award popup and gives it OnBackClick as its callback. GetAddExpValue sums guild
 * experience from either the level table or the map table, depending on the type. OnDrawClick
 * passes the current type to DrawAwardHanlder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Otome.SocialDatas;
using Protocols;
using UnityEngine;

public class UISociatyMapCompeleteAwardView : MonoBehaviour
{
    public UILabel titleLab;
    private List<UISociatyCompleteAwardItem> cachedItems = new List<UISociatyCompleteAwardItem>();
    public UISociatyCompleteAwardItem itemPrefab;
    public UIWrapContent wrapContent;
    public Transform temporyTrans;
    public UIScrollView scrolls;
    private WrapShowItemsInfo<UISociatyCompleteAwardItem, GuildMapReward> awardItems;
    public int wrapLoopCount = 6;

    public Action<GuildMapRewardType> DrawAwardHanlder;
    /// <summary>
    /// Assigned by ShowPage before the grid is filled. The item callback reads it on each call, so
    /// items pick up the type from the latest ShowPage.
    /// </summary>
    private GuildMapRewardType curType;
    private List<GuildMapReward> curDisplayReward;


    private void InitGrid()
    {
        if (awardItems == null)
        {
            awardItems = new WrapShowItemsInfo<UISociatyCompleteAwardItem, GuildMapReward>(itemPrefab, wrapLoopCount, wrapContent, temporyTrans, cachedItems);
            awardItems.ScrollView = scrolls;
            awardItems.InitCallback = (item, i) =>
            {
                item.InitItem(curType, i);
            };
        }
    }

    public void ShowPage(GuildMapRewardType type, List<GuildMapReward> rewards)
    {
        TweenControlTips.ShowTweenControl(gameObject);
        curType = type;
        InitGrid();
        titleLab.text = string.Format(GameConstDB.Instance.GetConstByKey("GuildPageDes"), rewards.Count);
        curDisplayReward = rewards;
        UI_CommonLogic.ShowWrapItems(awardItems, rewards);
        scrolls.ResetPosition();
    }

    public void ShowAward()
    {
        // If no page has been shown, the popup is skipped and the page simply hides.
        if (curDisplayReward != null)
        {
            List<RewardItem> Items = new List<RewardItem>();
            foreach (GuildMapReward reward in curDisplayReward)
            {
                // Item lists are appended in reward order, and duplicate item entries are not
                // merged.
                Items.AddRange(reward.Rewards);
            }
            AwardItemController.Show(Items, OnBackClick);
        }
        else
        {
            OnBackClick();
        }
    }


    public int GetAddExpValue()
    {
        int totalValue = 0;
        foreach (GuildMapReward reward in curDisplayReward)
        {
            // Any type other than Level is looked up in the map table, and an id missing from the
            // chosen table adds nothing. Example: two level rewards worth 50 and 30 guild exp
            // return 80.
            if (curType == GuildMapRewardType.Level)
            {
                SociatyLevelAwardData levelAwardData = SingletonVirtualDataBase<SociatyLevelAwardDB>.Instance.GetLevelAwardDataById(reward.Id);
                if (levelAwardData != null) totalValue += levelAwardData.RewardGuildExp;
            }
            else
            {
                SociatyMapAwardData mapAwardData = SingletonVirtualDataBase<SociatyMapAwardDB>.Instance.GetLevelAwardDataById(reward.Id);
                if (mapAwardData != null) totalValue += mapAwardData.RewardGuildExp;
            }
        }
        return totalValue;
    }

    public void OnBackClick()
    {
        TweenControlTips.HideTweenControl(gameObject);
    }

    public void OnDrawClick()
    {
        GlobalFunc.InvokeDelegate(DrawAwardHanlder, curType);
    }
}
