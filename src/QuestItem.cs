/*
 * Renders one row of the quest list and forwards its button clicks. InitItem finds the quest's
 * QuestDB row by id and fills reward icon, name and description, with special text for the
 * month-card and VIP daily gift quests. UpdateItemInfo then sets state visuals, buttons and the
 * Reach effect. Clicks go to the Action fields the controller assigns, passing the quest id; VIP
 * daily gift claims also pass the grade stored by InitItem, which a click consumes.
 */
using UnityEngine;
using Protocols;
using System;

internal class QuestItem : MonoBehaviour
{
    private const string m_RewardTypeIcon0 = "GoldReward";
    private const string m_RewardTypeIcon1 = "DiamondReward";
    private const string m_RewardTypeIcon2 = "StaminaReward";
    private const string VipDaysGiftICON = "VipDaysGiftICON";
    /// <summary>
    /// Shows progress as progress/boundary, e.g. 3/5.
    /// </summary>
    private const string m_StrFormat = "{0}/{1}";
    private const string m_NameFormat = "{0}x{1}";

    public UILabel m_Questdesc;
    public UILabel m_Process;               //进度
    public UILabel m_NameLab;
    public GameObject m_GoButton;           //去完成按钮
    public GameObject m_Reach;              //已达成底版
    public UISprite m_Icon;
    public GameObject m_DrawBtn;
    public GameObject m_Finish;
    public UIProgressBar m_ScrollBar;
    [SerializeField]
    private UILabel DailyDesLab;


    /// <summary>
    /// Filled by InitItem; UpdateItemInfo and both click handlers read it, so InitItem must run
    /// before any of them.
    /// </summary>
    private QuestData data;

    private GameObject newEffect;

    public Action<string> GoClickHandler;
    public Action<int> ClickHandler;
    public Action MonthCardGoBtn;
    public Action<int,int> VipDaysGiftClick;
    public Action DrawMonthCardHandler;
    /// <summary>
    /// -1 or 0 means nothing to claim. InitItem sets it from the quest's Progress for VIP daily
    /// gifts, and a claim click resets it to -1.
    /// </summary>
    private int VIPGrade = -1;
    private void UpdateItemInfo(QuestInfo info)
    {
        gameObject.SetActive(true);
        m_Reach.SetActive(info.State == QuestState.Reach);
        m_Finish.SetActive(info.State == QuestState.Finish);
        if (m_ScrollBar)
        {
            // Fill ratio, e.g. progress 3 of boundary 5 gives 0.6.
            m_ScrollBar.value = (float)info.Progress / (float)(info.Boundary);
        }

        m_Process.text = string.Format(m_StrFormat, info.Progress, info.Boundary);
        // The claim button only takes clicks in the Reach state.
        m_DrawBtn.collider.enabled = info.State == QuestState.Reach ? true : false;
        if (info.State == QuestState.Reach)
        {
            ShowEffect();
        }
        if (newEffect != null)
        {
            newEffect.SetActive(info.State == QuestState.Reach);
        }
        m_GoButton.SetActive(info.State == QuestState.Running);

        // For the month card the go button follows RemainTimes instead of state: shown below 1,
        // hidden otherwise.
        if (data.Name == TaskType.MonthCard.ToString())
        {
            var monthNetCard = GetMonthCardNetData();
            if (monthNetCard.RemainTimes < 1)
            {
                m_GoButton.SetActive(true);
            }
            else
            {
                m_GoButton.SetActive(false);
            }
        }

        // Bar and label are re-shown on every update because rows are recycled; VIP daily gifts
        // then hide them and the go button.
        m_ScrollBar.gameObject.SetActive(true);
        m_Process.gameObject.SetActive(true);
        if (data.Name == TaskType.VipDaysGift.ToString())
        {
            m_GoButton.SetActive(false);
            m_ScrollBar.gameObject.SetActive(false);
            m_Process.gameObject.SetActive(false);
        }

        // Quests targeting "mystery" never show a go button.
        if (data.GotoScene == "mystery")
        {
            m_GoButton.SetActive(false);
        }
    }

    public void InitItem(QuestInfo info)
    {
        DailyDesLab.gameObject.SetActive(false);
        data = QuestDB.instance.QuestItemList.Find(m => m.Id == info.Id);
        var rewardName = string.Empty;
        // Reward type 2 takes name, atlas and icon from ItemDB and leaves them unchanged if the
        // item is missing. Other types set only the sprite name from the token info and keep the
        // current atlas.
        if (data.RewardType == 2)
        {
            var iteminfo = ItemDB.Instance.GetItemById(data.RewardItem);
            if (iteminfo != null)
            {
                rewardName = iteminfo.name;
                m_Icon.atlas = iteminfo.atlas;
                m_Icon.spriteName = iteminfo.icoName;
            }
        }
        else
        {
            var tokenInfo = UiInfoDB.Instance.GetTokenInfo((RewardType)data.RewardType);
            rewardName = tokenInfo.TokenName;
            m_Icon.spriteName = tokenInfo.DisplayIcon;
        }

        m_Questdesc.text = data.Desc;
        m_NameLab.text = string.Format(m_NameFormat, rewardName, data.RewardCount);

        if (data.Name == TaskType.MonthCard.ToString())
        {
            var monthNetCard = GetMonthCardNetData();
            // Below 1 remaining, the DesBefore text is shown; otherwise DesAfter is formatted with
            // remaining and total amounts. In both cases the reward count becomes the first config
            // row's RewardDiamond.
            if (monthNetCard.RemainTimes < 1)
            {
                m_Questdesc.text = ActivityMonthCardDB.Instance.activityMonthCardData[0].DesBefore;
            }
            else
            {
                m_Questdesc.text = string.Format(ActivityMonthCardDB.Instance.activityMonthCardData[0].DesAfter, monthNetCard.RemainTimes, monthNetCard.AllAmount);
            }
     
            m_NameLab.text = string.Format(m_NameFormat, rewardName, ActivityMonthCardDB.Instance.activityMonthCardData[0].RewardDiamond);
        }

        m_Questdesc.gameObject.SetActive(true);
        if (data.Name == TaskType.VipDaysGift.ToString())
        {
            m_Questdesc.gameObject.SetActive(false);
            m_Icon.spriteName =  VipDaysGiftICON.ToString();
            // Progress 0 is shown as grade 1 with description row 0; otherwise the grade equals
            // Progress and the row is Progress-1, so Progress 3 reads row 2.
            if (info.Progress == 0)
            {
                m_NameLab.text = string.Format(GameConstDB.Instance.GetConstByKey("VipDaysGiftReward"), info.Progress + 1);
                DailyDesLab.text =string.Format(GameConstDB.Instance.GetConstByKey("VipDaysGiftRewardDes"), info.Progress + 1) + "\n" + VipDailyGiftDB.Instance.GetDesLab(info.Progress);
            }
            else
            {
                m_NameLab.text = string.Format(GameConstDB.Instance.GetConstByKey("VipDaysGiftReward"), info.Progress);
                DailyDesLab.text = string.Format(GameConstDB.Instance.GetConstByKey("VipDaysGiftRewardDes"), info.Progress) + "\n" + VipDailyGiftDB.Instance.GetDesLab(info.Progress - 1);
            }
            DailyDesLab.gameObject.SetActive(true);
            // With Progress 0 the stored grade is 0, so OnRewardButtonClick ignores the claim.
            VIPGrade = info.Progress;
        }
        UpdateItemInfo(info);
    }

    private ActivityMonthCardInfoRsp GetMonthCardNetData()
    {
        var an = NetDataMgr.GetNetData<ActivityNetData>();
        ActivityMonthCardDetailInfo Data = an.GetActivityDetailDataByType<ActivityMonthCardDetailInfo>(ActivityType.MonthCard);
        // Returns null when no month-card detail data is held.
        if (Data == null)
        {
            return null;
        }
        return Data.GetNetRspData();
    }

    private void ShowEffect()
    {
        // The effect is loaded once per row and reused; layer, parent, position and scale are
        // reapplied on each call.
        if (newEffect == null)
        {
            newEffect = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, "effect_ui_12");
        }

        if (newEffect != null)
        {
            var layer = (LayerMask)LayerMask.NameToLayer("Effect");
            NGUITools.SetLayer(newEffect, layer.value);
            newEffect.transform.parent = transform;
            newEffect.transform.localPosition = new Vector3(286, 0, 0);
            newEffect.transform.localScale = Vector3.one * 568;
        }
    }
    public void OnRewardButtonClick()
    {
        if (data.Name == TaskType.MonthCard.ToString())
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
            GlobalFunc.InvokeCallback(DrawMonthCardHandler);
        }
        else if (data.Name == TaskType.VipDaysGift.ToString())
        {
            // Without a handler or a positive grade, the click is ignored silently. Resetting the
            // grade means a second click sends nothing until InitItem runs again.
            if (VipDaysGiftClick == null || VIPGrade <= 0)
            {
                return;
            }
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
            VipDaysGiftClick(data.Id, VIPGrade);
            VIPGrade = -1;
        }
        else
        {
            if (ClickHandler != null)
            {
                AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
                ClickHandler(data.Id);
            }
        }
    }

    public void OnGoButtonClick()
    {
        // Month-card go clicks go to MonthCardGoBtn without the click sound; others pass GotoScene
        // lower-cased, matching the lower-case cases in QuestController.GoClickAction.
        if (data.Name == TaskType.MonthCard.ToString() && MonthCardGoBtn != null)
        {
            MonthCardGoBtn();
        }
        else if (GoClickHandler != null)
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
            GoClickHandler(data.GotoScene.ToLower());
        }
    }
}
