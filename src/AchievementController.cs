/*
 * Runs the achievement screen, switching between the category list (ClassifyUI) and a detail list
 * (DetailUI). InitAsync takes the network achievement list and opens either one given achievement
 * or the category view. OnGetReward handles claim responses: it shows the reward, edits the
 * claimed achievement's network entry in place, removes its notification and refreshes the detail
 * list. Single achievements are marked finished, and tiered ones move to their next tier. netDatas
 * is assigned only in InitAsync, so responses rely on it having run.
 */
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// 成就系统
/// </summary>
public class AchievementController : UiLogicBase
{
    public ClassifyController ClassifyUI;
    public ClassifyDetailController DetailUI;

    AchievementNetDatas netDatas;
    /// <summary>
    /// Holds the netDatas.AchievementInfos reference taken in InitAsync, which is handed to both
    /// sub-views.
    /// </summary>
    List<Protocols.AchievementInfo> achievementData;

    public List<Protocols.AchievementInfo> GetAchiData
    {
        get { return achievementData; }
    }

    protected override void RegNetworkHandlers()
    {
        // Only the claim response is handled here. The request itself is sent by
        // AchievementItem.OnAwardClick.
        AddNetworkHandler(Protocols.ProtoID.CMD_ACHIEVEMENT_GET_REWARD_RSP, OnGetReward);
    }

    void OnGetReward(Protocols.Protocol msgEntry)
    {
        var rsp = msgEntry.GetBody() as Protocols.GetAchievementRewardRsp;
        if (rsp != null)
        {
            if (rsp.ErrCode == 0)
            {
                var rewardList = new List<Protocols.RewardItem>();
                // The single reward is wrapped in a list because AwardItemController.Show takes a
                // list.
                rewardList.Add(rsp.rewardItem);
                AwardItemController.Show(rewardList, null);
                if (DetailUI)
                {
                    DetailUI.UpdateAwardState(rsp.AchievementId);
                }
                var achiData = AchievementDB.Instance.GetAchievement(rsp.AchievementId);
                if (achiData != null)
                {
                    // AchiType 1 is a one-level achievement, so claiming it ends it.
                    if (achiData.AchiType == 1)
                    {
                        UpdateAchievementState(rsp.AchievementId, AchieveState.Finished);
                    }
                    else if (achiData.AchiType == 2)
                    {
                        var netInfo = netDatas.GetAchievementInfo(rsp.AchievementId);
                        if (netInfo != null)
                        {
                            // For a tiered achievement, the entry's Id becomes NextId, so the same
                            // record now tracks the next tier. Progress carries over, and the
                            // state becomes Reached if progress already meets the next tier's
                            // ReachCount. For example, progress 12 against a next ReachCount of 10
                            // gives Reached.
                            if (achiData.NextId != 0)
                            {
                                netInfo.Id = achiData.NextId;
                                netInfo.Progress = netInfo.Progress;

                                var nextData = AchievementDB.Instance.GetAchievement(achiData.NextId);
                                if (nextData != null)
                                {
                                    netInfo.State = netInfo.Progress < nextData.ReachCount ? AchieveState.Running : AchieveState.Reached;
                                    netInfo.Boundary = nextData.ReachCount;
                                    netInfo.UnlockGrade = nextData.UnlockGrade;
                                }
                            }
                            else
                            {
                                // NextId 0 marks the last tier, so claiming it finishes the chain.
                                netInfo.State = AchieveState.Finished;
                            }
                        }
                    }
                    // remove the notification
                    GameMainController.Instance.RemoveGetAchievement(achiData.Id);
                }
                // The list refreshes after the state edits so the rows show the new tier and
                // state.
                if (DetailUI)
                {
                    DetailUI.UpdateList();
                }
            }
            else
            {
                // On a nonzero ErrCode no state changes and the views are not refreshed.
                GlobalFunc.ShowNetworkError(rsp.ErrCode);
            }
        }
    }

    void UpdateAchievementState(int achiId, AchieveState state)
    {
        var netInfo = netDatas.GetAchievementInfo(achiId);
        if (netInfo != null)
        {
            netInfo.State = state;
        }
    }

    public override IEnumerator InitAsync(params object[] args)
    {
        netDatas = NetDataMgr.GetNetData<AchievementNetDatas>();
        achievementData = netDatas.AchievementInfos;

        // An AchievementData as the first argument opens that achievement directly. Any other
        // non-empty arguments open neither view.
        if (args.Length > 0)
        {
            if (args[0] is AchievementData)
            {
                var data = GlobalFunc.ArgsParse<AchievementData>(0, args);
                if (data != null)
                {
                    ShowSpecialAchievement(data);
                }
            }
        }
        else
        {
            ShowClassify();
        }
        return base.InitAsync(args);
    }

    public void ShowSpecialAchievement(AchievementData data)
    {
        ClassifyUI.gameObject.SetActive(false);
        DetailUI.ShowSpecialAchievement(data, achievementData);
    }

    public void ShowClassify()
    {
        DetailUI.gameObject.SetActive(false);
        ClassifyUI.Show(this);
    }

    /// <summary>
    /// Hides the categories and lists the given category's achievements from the shared network
    /// list.
    /// </summary>
    public void ShowDetail(AchievementClassifyData data)
    {
        ClassifyUI.gameObject.SetActive(false);
        DetailUI.ShowNearLevelAchievement(data.Classify, achievementData);
    }

    public void OnBackClick()
    {
        SceneManager.Instance.BackToPrevSystem();
    }

    public void OnBackToClassify()
    {
        ShowClassify();
    }

    protected override GameScene CurLogicScene
    {
        get { return GameScene.Achievement; }
    }
}
