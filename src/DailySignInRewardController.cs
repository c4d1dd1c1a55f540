/*
 * Shows the daily sign-in reward list by binding each server reward entry to a pooled copy of a
 * template row in a grid, then animating the scroll bar towards the first entry not yet drawn.
 * Clicking a row sends a draw request, and a response that is not Failed plays the row's reward
 * animation before the award popup. Reward effects are pooled, and an effect camera is enabled
 * while any effect is active. A detail-data update for the sign-in activity rebuilds the rows and
 * replays the show tween.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;

/// <summary>
/// 每日签到活动
/// </summary>
public class DailySignInRewardController : ActivityItem
{
    [SerializeField]
    private UI_DailySignRewardItem m_TemplateItem;
    [SerializeField]
    private Camera m_EffectCamera;
    /// <summary>
    /// Index of the next pooled row to reuse. It resets to 0 on each rebuild, so existing copies
    /// are reused before new ones are instantiated.
    /// </summary>
    private int m_CopyIndex;
    [SerializeField]
    private UIGrid m_RewardGrid;
    [SerializeField]
    private UIScrollView scroll;
    private int m_ItemIndex;
    private float m_ScrollValue;
    [SerializeField]
    private float effectDruationTime = 1.5f;
    /// <summary>
    /// Number of rewards per grid row, used to count rows for the scroll target.
    /// </summary>
    private int MaxRow = 4;
    private List<UI_DailySignRewardItem> m_TemporyTempleteList = new List<UI_DailySignRewardItem>();
    private List<GameObject> m_SignInEffectList = new List<GameObject>();

    private Protocols.GetSignInRewardInfoRsp m_SignRewardData
    {
        get { return detailNetData.GetSignInNetData; }
    }

    private ActivityDailySignInDetailData detailNetData
    {
        get { return activityDetailInfo as ActivityDailySignInDetailData; }
    }

    protected override void InitItem()
    {
        AddNetworkHandler(ProtoID.CMD_SIGNIN_DRAWREWARD_RSP, GetSignInItemRsp);
    }

    protected override void Show()
    {
        ShowDailySignInReward();
        Messenger<MsgActivity>.Listen<int>(MsgActivity.ActivityDetailDataUpdate, OnActivityDetailDataUpdate);
    }

    public override void OnDisableEx()
    {
        base.OnDestroyEx();
        Messenger<MsgActivity>.RemoveListener<int>(MsgActivity.ActivityDetailDataUpdate, OnActivityDetailDataUpdate);
    }

    void OnActivityDetailDataUpdate(int id)
    {
        if (SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetActivityType(id) == ActivityType.DailySignInReward)
        {
            ShowDailySignInReward();
            ShowGameobjects();
        }
    }

    /// <summary>
    /// Reuses an inactive pooled effect, taking the last one found, or else loads a new effect onto
    /// the Effect layer. Returns null if the load fails.
    /// </summary>
    public GameObject GetSignInRewardEffect()
    {
        GameObject rewardEffect = null;
        for (int i = 0; i < m_SignInEffectList.Count; i++)
        {
            if (m_SignInEffectList[i].activeSelf == false)
            {
                rewardEffect = m_SignInEffectList[i];
            }
        }
        if (rewardEffect == null)
        {
            rewardEffect = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, "effect_ui_12");
            if (rewardEffect != null)
            {
                m_SignInEffectList.Add(rewardEffect);
                NGUITools.SetLayer(rewardEffect, LayerMask.NameToLayer("Effect"));
            }
        }

        return rewardEffect;
    }

    //显示签到数据
    private void ShowDailySignInReward()
    {
        m_ScrollValue = -1;
        if (m_SignRewardData == null)
        {
            Logger.LogError("GetSignInRewardInfoRsp  is null!");
            return;
        }
        // count is the number of grid rows, rounded up, so 10 entries with MaxRow 4 give 3 rows.
        int count = m_SignRewardData.SignInRewardDatas.Count / MaxRow;
        if (m_SignRewardData.SignInRewardDatas.Count % MaxRow != 0)
            count++;
        m_CopyIndex = 0;
        int copyCount = 0;
        foreach (var data in m_SignRewardData.SignInRewardDatas.Values)
        {
            UI_DailySignRewardItem rewardItem = GetRewardItem();
            if (rewardItem != null)
            {
                rewardItem.Show(data);
                rewardItem.GetNewEffect = GetSignInRewardEffect;
                // m_ScrollValue stays -1 until the first entry not yet Drawed. If that entry is at
                // index 5 of 10 entries, the value is 5/3/4, about 0.417.
                if (m_ScrollValue == -1 && data.State != ESignInRewardState.Drawed)
                {
                    m_ScrollValue = (float)copyCount / (float)count / (float)MaxRow;
                }
            }
            copyCount++;
        }
        scroll.ResetPosition();
        ShowGameobjects();
    }
    void ShowEffectCamera()
    {
        // Enables the effect camera only while some pooled effect is active, and creates one under
        // this object the first time it is needed.
        bool GetEffectActive = false;
        for (int j = 0; j < m_SignInEffectList.Count; j++)
        {
            if (m_SignInEffectList[j].gameObject.activeSelf)
            {
                GetEffectActive = true;
                break;
            }
        }
        if (m_EffectCamera != null)
        {
            m_EffectCamera.enabled = GetEffectActive;
        }
        if (GetEffectActive && m_EffectCamera == null)
        {
            //建一个新的摄像机
            m_EffectCamera = GlobalFunc.GetNewEffectCamera(UICamera.currentCamera, m_RewardGrid.transform.parent.GetComponent<UIPanel>());
            if (m_EffectCamera != null)
            {
                m_EffectCamera.transform.parent = base.transform;
                m_EffectCamera.enabled = GetEffectActive;
            }
        }
    }
    //取物品预设
    private UI_DailySignRewardItem GetRewardItem()
    {
        UI_DailySignRewardItem itemTemplate = null;
        if (m_CopyIndex < m_TemporyTempleteList.Count)
            itemTemplate = m_TemporyTempleteList[m_CopyIndex];
        else
        {
            GameObject copyItem = UnityEngine.Object.Instantiate(m_TemplateItem.gameObject) as GameObject;
            itemTemplate = copyItem.GetComponent<UI_DailySignRewardItem>();
            m_RewardGrid.AddChild(itemTemplate.transform);
            GlobalFunc.ResetTransform(itemTemplate.transform);
            m_TemporyTempleteList.Add(itemTemplate);
        }
        m_CopyIndex++;
        itemTemplate.RegisterClickAction(SendGetSinItem);
        return itemTemplate;
    }
    //按钮点击事件--点击关闭按钮
    public void OnBlockClick()
    {
        // Stops listening for detail updates before the hide tween starts, so an update cannot
        // rebuild the rows during hiding.
        OnDisableEx();
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }

    private void ShowGameobjects()
    {
        TweenControlTips.ShowTweenControl(gameObject, () =>
         {
             // Stopping the coroutine by name before restarting it keeps only one scroll animation
             // running.
             StopCoroutine("ScrollViewLerp");
             StartCoroutine("ScrollViewLerp");
         });
    }

    private IEnumerator ScrollViewLerp()
    {
        float mDruation = effectDruationTime;
        UIScrollView mScrollview = scroll;
        float mStartTime = Time.realtimeSinceStartup;
        // Targets at or below 0.25 snap to 0, the top. Duration scales with distance, so a move of
        // 0.5 with the default 1.5 s takes 0.75 s.
        if (m_ScrollValue <= 0.25f)
        {
            m_ScrollValue = 0;
        }
        mDruation *= Mathf.Abs(m_ScrollValue - mScrollview.verticalScrollBar.value);
        while (Time.realtimeSinceStartup - mStartTime < mDruation)
        {
            yield return null;
            // Each frame lerps from the current bar value with a growing factor, so the bar eases
            // out as it approaches the target.
            mScrollview.verticalScrollBar.value = Mathf.Lerp(mScrollview.verticalScrollBar.value, m_ScrollValue, (Time.realtimeSinceStartup - mStartTime) / mDruation);
        }
    }

    //取物品
    private void SendGetSinItem(int mIndex)
    {
        m_ItemIndex = mIndex;
        // An index above 100 marks the extra reward of entry index-100, so 103 sends Id 3 with
        // IsExtraReward set.
        bool isExtraReward = m_ItemIndex > 100;
        DrawSignInRewardReq req;
        if (isExtraReward)
        {
            req = new DrawSignInRewardReq();
            req.Id = mIndex - 100;
            req.IsExtraReward = isExtraReward;
            NetworkLogic.SendProto(req, false);
        }
        else
        {
            req = new DrawSignInRewardReq();
            req.Id = mIndex;
            req.IsExtraReward = isExtraReward;
            NetworkLogic.SendProto(req, false);
        }
    }
    //接取取物品回调
    private void GetSignInItemRsp(Protocol proto)
    {
        // Any code other than Failed counts as success. The row is found by parsing its GameObject
        // name as the index saved in m_ItemIndex, so row names must be integers.
        DrawSignInRewardRsp Rsp = (DrawSignInRewardRsp)proto.GetBody();
        if (Rsp.errCode != Error.ErrorID.Failed)
        {
            UI_DailySignRewardItem mTemplateItem = m_TemporyTempleteList.Find(m => int.Parse(m.transform.name) == m_ItemIndex);
            if (mTemplateItem == null)
                return;
            mTemplateItem.GetRewardShow(() =>
            {
                AwardItemController.Show(mTemplateItem.RewardItemList, mTemplateItem.DrawSuccess);
            });
        }
    }

    public void RefurshTreasureBoxNtf(int mid)
    {
        // The box id is offset by 100 to match the extra-reward row index used by SendGetSinItem.
        mid = mid + 100;
        UI_DailySignRewardItem mTemplateItem = m_TemporyTempleteList.Find(m => int.Parse(m.transform.name) == mid);
        if (mTemplateItem == null)
            return;
        mTemplateItem.DrawSuccess();
    }
}
