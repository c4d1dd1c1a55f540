/*
 * Drives the VIP page, which has two parts. The header shows the player's current VIP grade,
 * experience progress and the amount still needed. The body shows a chosen grade's title,
 * privilege text, reward items and claim button. InitView creates the two reward grid helpers and
 * InitData supplies the treasure box table; both must come before ShowVipPageView, which reads
 * that table. ShowVipPageView looks up the chosen grade and, if it exists, refreshes the center,
 * the privileges, the claim block and the header in that order. A grade whose box entry has a
 * reward suit uses the suit layout with a 3D model, and other grades use the plain item layout;
 * box entries are read at index grade minus one.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using OtomeVipData;
using Protocols;
public class UIVIPPageView : MonoBehaviour
{
    /// <summary>
    /// Sprite names for the claim button's three states, written to both the sprite and the
    /// button's normal sprite: claimable, already claimed (also used for grade 0), and not yet
    /// unlocked.
    /// </summary>
    private const String OnButtonGetTrue = "OnButtonGetTrue";
    private const String OnButtonGetFalse = "OnButtonGetFalse";
    private const String OnButtonGetNo = "OnButtonGetNo";

    /// <summary>
    /// Camera depth, position and rotation passed to ModelDisplayCtrl.DisplayClothes when the shown
    /// grade's reward includes a suit.
    /// </summary>
    public int cameraDeepth;
    public Vector3 modelShowPos;
    public Vector3 modelShowRos;

    [SerializeField]
    private UILabel VipToNextDes;
    [SerializeField]
    private UILabel nameLab;

    /// <summary>
    /// Only one of these two layouts is active at a time: the suit layout when the shown grade's
    /// box entry has a nonzero RewardSuitId, otherwise the plain one.
    /// </summary>
    public GameObject ShowObjectNoSuit;
    public GameObject ShowObjectContainSuit;

    public UISprite DrawGiftButtonNoSuit;
    public UISprite DrawGiftButtonContainSuit;

    public UIButton DrawButtonNoSuit;
    public UIButton DrawButtonContainSuit;


    public VipNumberDisplayCtrl nowVipInfoLab;          //现在等级
    public VipNumberDisplayCtrl nextVipInfoLab;         //提升一个等级
    public UILabel toNextLevelDiamondLab;               //提升显示
    public GameObject toNextLevelDesObject;             //提升描述对象
    public GameObject toNextLevelTextObject;
    public UILabel nowVipProgressInfoLab;               //当前vip等级进度
    public UISlider NowVipProgressSlider;

    public UILabel nowChoiceVipLab;
    public UILabel nowChoiceVipLab2;
    public GameObject PreVipLevelBtn;
    public GameObject NextVipLevelBtn;
    public UILabel nowChoiceVipInfoLab;
    public UILabel NowChoiceVipPrivilegeTitleLab;
    public UIGrid nowChoiceVipItemsGrid;
    public UIGrid SuitGrid;

    public UIScrollView vipPrivilegeDesView;
    public UIScrollView VipItemScrollView;
    public UIScrollView VipItemScrollView2;
    public UI_CommonDisplayItem itemPrefab;
    public UI_CommonDisplayItem itemPrefab2;

    /// <summary>
    /// Each one is created once, pairing a prefab with its grid and cache list; _UpdateCenterContex
    /// fills one of the two with the reward items.
    /// </summary>
    private GridShowInfo<UI_CommonDisplayItem, DisplayItemInfo> curChoicePackageItemInfo;
    private GridShowInfo<UI_CommonDisplayItem, DisplayItemInfo> SuitInfo;
    private VipPrivilegeData nowChoiceVipData;
    private VipTreasureBoxDB vipTreasureBoxData;
    /// <summary>
    /// Set by the owner. Given a gift bag type and a VIP grade, it returns the claim state.
    /// SetButtonSprite changes nothing while this or the box table is unset.
    /// </summary>
    public Func<VipGiftBagType, int, GiftBagRewardState> GetBoxStateFunc;

    /// <summary>
    /// Each grid helper gets its own list here, together with its own prefab and grid.
    /// </summary>
    private List<UI_CommonDisplayItem> cachedItems = new List<UI_CommonDisplayItem>();
    private List<UI_CommonDisplayItem> cachedItems2 = new List<UI_CommonDisplayItem>();

    /// <summary>
    /// 初始化礼包物品格子的显示信息
    /// </summary>
    private void InitGridinfo()
    {
        // This guard lets InitView run more than once while the helper and its callback are built
        // only on the first call.
        if (curChoicePackageItemInfo != null)
        {
            return;
        }
        curChoicePackageItemInfo = new GridShowInfo<UI_CommonDisplayItem, DisplayItemInfo>(itemPrefab, nowChoiceVipItemsGrid, cachedItems);
        // Each displayed item is activated before InitItem fills it with its reward data.
        curChoicePackageItemInfo.InitCallback = (ctrl, data) =>
        {
            ctrl.gameObject.SetActive(true);
            ctrl.InitItem(data);
        };
    }

    private void InitGridinfoContainSuit()
    {
        if (SuitInfo != null)
        {
            return;
        }
        SuitInfo = new GridShowInfo<UI_CommonDisplayItem, DisplayItemInfo>(itemPrefab2, SuitGrid, cachedItems2);
        SuitInfo.InitCallback = (ctrl, data) =>
        {
            ctrl.gameObject.SetActive(true);
            ctrl.InitItem(data);
        };
    }

    public void ShowVipPageView(int targetGrade)
    {
        // An unknown grade returns here, so nothing on the page changes.
        nowChoiceVipData = SingletonVirtualDataBase<VipInfoDB>.Instance.GetVipPrivilegeData(targetGrade);
        if (nowChoiceVipData == null)
        {
            return;
        }
        // Order: center (title, arrows, reward grid), then privileges, then the claim block and
        // model, and last the header with the player's own progress.
        _UpdateCenterContex(targetGrade);
        _UpdateDownContexInfo(targetGrade);
        SetNowLevelGridShow(targetGrade);
        UpdateVipLabelInfo();
    }

    public void InitView()
    {
        ShowObjectNoSuit.SetActive(false);
        ShowObjectContainSuit.SetActive(false);
        InitGridinfo();
        InitGridinfoContainSuit();
        UpdateVipLabelInfo();
    }

    public void InitData(VipTreasureBoxDB vipBoxData)
    {
        vipTreasureBoxData = vipBoxData;
    }

    public void UpdateVipLabelInfo()
    {
        int totalExp;
        int nowExp;
        // Upgrade info is asked for the grade above the player's current one, so totalExp and
        // nowExp describe progress toward the next grade.
        SingletonVirtualDataBase<VipInfoDB>.Instance.GetVipUpgradeInfo(GameMainController.Instance.MainActorAttr.VIPGrade + 1, out totalExp, out nowExp);

        // Example: totalExp 500 and nowExp 320 give needExp 180, which is shown as the amount
        // still lacking.
        int needExp = totalExp - nowExp;

        _UpdateLableInfo(totalExp, nowExp, needExp);
    }

    private void _UpdateLableInfo(int totalExp, int nowExp, int needExp)
    {
        int nowVipLevel = GameMainController.Instance.MainActorAttr.VIPGrade;
        nowVipInfoLab.ShowNumber(nowVipLevel);
        // The cast makes this float division, so 320 of 500 sets the slider to 0.64.
        NowVipProgressSlider.value = (float)nowExp / totalExp;
        nowVipProgressInfoLab.text = string.Format("{0}/{1}", nowExp, totalExp);
        // At the maximum grade, the next-grade description and number are hidden and the method
        // returns before writing them.
        toNextLevelDesObject.gameObject.SetActive(nowVipLevel != SingletonVirtualDataBase<VipInfoDB>.Instance.MaxGrade);
        nextVipInfoLab.gameObject.SetActive(nowVipLevel != SingletonVirtualDataBase<VipInfoDB>.Instance.MaxGrade);
        if (nowVipLevel == SingletonVirtualDataBase<VipInfoDB>.Instance.MaxGrade)
        {
            return;
        }
        int lackDiamond = needExp;
        toNextLevelDiamondLab.text = string.Format("[ff7999]{0}", lackDiamond);

        // Above 100, the text moves right by 10 units for each digit beyond two. For example, 150
        // (3 digits) goes to x = 10 and 1500 goes to x = 20. An amount of 100 or less sits at x =
        // 0. Only x changes.
        if (lackDiamond > 100)
        {
            toNextLevelTextObject.transform.localPosition = new Vector3(10 * (lackDiamond.ToString().Length - 2), toNextLevelTextObject.transform.localPosition.y, toNextLevelTextObject.transform.localPosition.z);
        }
        else
        {
            toNextLevelTextObject.transform.localPosition = new Vector3(0, toNextLevelTextObject.transform.localPosition.y, toNextLevelTextObject.transform.localPosition.z);
        }
        nextVipInfoLab.ShowNumber(nowVipLevel + 1);
    }

    private void _UpdateCenterContex(int nowGrade)
    {
        if (nowChoiceVipData == null)
        {
            return;
        }
        nowChoiceVipLab.text = string.Format(GameConstDB.Instance.GetConstByKey("VipPackageTitle"), nowGrade);
        nowChoiceVipLab2.text = string.Format(GameConstDB.Instance.GetConstByKey("VipPackageTitle"), nowGrade);
        // The previous and next arrows appear only while a lower or higher grade exists within
        // MinGrade and MaxGrade.
        PreVipLevelBtn.gameObject.SetActive(nowGrade > SingletonVirtualDataBase<VipInfoDB>.Instance.MinGrade);
        NextVipLevelBtn.gameObject.SetActive(nowGrade < SingletonVirtualDataBase<VipInfoDB>.Instance.MaxGrade);
        // vipTreasureBoxData must already have been set by InitData.
        var tempdata = vipTreasureBoxData.GetVipTreasureBoxData(nowChoiceVipData.VipGrade);
        if (tempdata != null)
        {
            // Grade 0 maps to 1 so that the index boundary - 1 stays at 0; for example, grade 3
            // reads index 2.
            var boundary = tempdata.VipGrade != 0 ? tempdata.VipGrade : 1;
            var VipTreasureBoxData = vipTreasureBoxData.GetVipTreasureBoxData(boundary);
            // A nonzero suit id on this entry sends the rewards to the suit grid, otherwise to the
            // plain grid. This matches the layout that SetNowLevelGridShow activates.
            if (vipTreasureBoxData.AllVipTreasureBoxDatas[boundary - 1].RewardSuitId != 0)
            {
                UI_CommonLogic.ShowScrollGrid(SuitInfo, VipTreasureBoxData.RewardItems);
            }
            else
            {
                UI_CommonLogic.ShowScrollGrid(curChoicePackageItemInfo, VipTreasureBoxData.RewardItems);
            }
            // After the rewards change, both grids are repositioned and all three scroll views
            // return to the top.
            ResetGrid();
            ResetScrollView();
        }
    }

    private void _UpdateDownContexInfo(int nowGrade)
    {
        if (nowChoiceVipData == null)
        {
            return;
        }
        NowChoiceVipPrivilegeTitleLab.text = string.Format(GameConstDB.Instance.GetConstByKey("VipPrivilegeTitle"), nowGrade);
        nowChoiceVipInfoLab.text = nowChoiceVipData.PrivilegeDes();

        if (transform.localScale.x < 0.5f)//发现界面缩放大小小于0.5的时候刷新会有问题，改为0.2s后延迟刷新
            Timer.RegSchedule(0.2f, () => { ResetScrollView(); });
        else
            ResetScrollView();

    }

    private void ResetScrollView()
    {
        //滚动view恢复顶部
        VipItemScrollView.ResetPosition();
        VipItemScrollView2.ResetPosition();
        vipPrivilegeDesView.ResetPosition();
    }

    private void ResetGrid()
    {
        nowChoiceVipItemsGrid.Reposition();
        SuitGrid.Reposition();
    }

    private void SetNowLevelGridShow(int Level)//就是根据是否有服饰来区分赋予什么样的VIP礼包组件
    {
        // Same grade 0 to 1 mapping as in _UpdateCenterContex, so grade 0 shows the first entry's
        // layout and model.
        int boundary = Level != 0 ? Level : 1;
        // Runs only when the table has at least Level entries; for a higher grade, the claim block
        // keeps its previous state.
        if (vipTreasureBoxData.AllVipTreasureBoxDatas.Count >= Level)
        {
            int ExpData = SingletonVirtualDataBase<VipInfoDB>.Instance.GetGradeTotalExp(Level);
            // VipGiftReward is formatted with the grade's total experience first and the grade
            // number second.
            VipToNextDes.text = string.Format(GameConstDB.Instance.GetConstByKey("VipGiftReward"), ExpData, Level);
            if (vipTreasureBoxData.AllVipTreasureBoxDatas[boundary - 1].RewardSuitId != 0)
            {
                if (ShowObjectNoSuit)
                    ShowObjectNoSuit.SetActive(false);
                if (ShowObjectContainSuit)
                    ShowObjectContainSuit.SetActive(true);
                // SetButtonSprite gets the real Level rather than boundary, so grade 0 still gets
                // the disabled button.
                SetButtonSprite(DrawGiftButtonContainSuit, DrawButtonContainSuit, Level);
                ShowModel(vipTreasureBoxData.AllVipTreasureBoxDatas[boundary - 1].RewardSuitId);
                // The label is hidden, given the suit's name and shown again, so it ends visible
                // with the new text.
                if (nameLab)
                    nameLab.gameObject.SetActive(false);
                if (nameLab)
                    nameLab.text = SuitdataDB.Instance.GetSuitData(vipTreasureBoxData.AllVipTreasureBoxDatas[boundary - 1].RewardSuitId).SuitName.ToString();
                if (nameLab)
                    nameLab.gameObject.SetActive(true);
            }
            else
            {
                if (ShowObjectNoSuit)
                    ShowObjectNoSuit.SetActive(true);
                if (ShowObjectContainSuit)
                    ShowObjectContainSuit.SetActive(false);
                SetButtonSprite(DrawGiftButtonNoSuit, DrawButtonNoSuit, Level);
                // The plain layout has no model, so any model left over from a suit grade is
                // hidden.
                HideModel();
                if (nameLab)
                    nameLab.gameObject.SetActive(false);
            }
        }
    }

    void ShowModel(int suitId)
    {
        ModelDisplayCtrl.DisplayClothes(SuitdataDB.Instance.GetSuitData(suitId).SuitIds, cameraDeepth, modelShowPos, modelShowRos);
    }

    public void HideModel()
    {
        ModelDisplayCtrl.Hide();
    }

    /// <summary>
    /// Sets the claim button for one grade. Grade 0 always gets the disabled button. Otherwise, the
    /// state returned by GetBoxStateFunc for entry Level - 1 picks claimable (enabled), already
    /// claimed or locked (both disabled). The collider parameter is the UIButton whose normal
    /// sprite and enabled flag change.
    /// </summary>
    private void SetButtonSprite(UISprite sprite, UIButton collider, int Level)
    {
        if (vipTreasureBoxData == null || GetBoxStateFunc == null)
        {
            return;
        }
        if (Level == 0)
        {
            if (sprite)
            {
                sprite.spriteName = OnButtonGetFalse.ToString();
            }
            if (collider)
            {
                collider.normalSprite = OnButtonGetFalse.ToString();
            }
            if (collider)
            {
                collider.enabled = false;
            }
            return;
        }
        // CanDraw is tested before HasDraw, so a state with both set shows as claimable. The
        // function is called a second time for the HasDraw test.
        if (GetBoxStateFunc(VipGiftBagType.GradeGiftBag, vipTreasureBoxData.AllVipTreasureBoxDatas[Level - 1].VipGrade).CanDraw)//可领取
        {
            if (sprite)
            {
                sprite.spriteName = OnButtonGetTrue.ToString();
            }
            if (collider)
            {
                collider.normalSprite = OnButtonGetTrue.ToString();
            }
            if (collider)
            {
                collider.enabled = true;
            }
        }
        else if (GetBoxStateFunc(VipGiftBagType.GradeGiftBag, vipTreasureBoxData.AllVipTreasureBoxDatas[Level - 1].VipGrade).HasDraw)//已经领取过
        {
            if (sprite)
            {
                sprite.spriteName = OnButtonGetFalse.ToString();
            }
            if (collider)
            {
                collider.normalSprite = OnButtonGetFalse.ToString();
            }
            if (collider)
            {
                collider.enabled = false;
            }
        }
        else //未解锁
        {
            if (sprite)
            {
                sprite.spriteName = OnButtonGetNo.ToString();
            }
            if (collider)
            {
                collider.normalSprite = OnButtonGetNo.ToString();
            }
            if (collider)
            {
                collider.enabled = false;
            }
        }
    }
}
