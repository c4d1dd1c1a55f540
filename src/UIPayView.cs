/*
 * Shows the recharge view: the VIP grade and progress, a scrolling grid of pay items and a tweened
 * VIP upgrade effect. UIPayCtrl sets ClickHandler, ToVipHandler and HideCallBack before calling
 * ShowChargePanel. ShowChargePanel builds the grid helper once, fills it through UI_CommonLogic
 * and resets the scroll position. Hiding runs through tween callbacks: HideView deactivates the
 * object and calls HideCallBack, while OnToVipClick only calls ToVipHandler.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using OtomeVipData;

public class UIPayView : MonoBehaviour
{
    public VipNumberDisplayCtrl nowVipInfo;
    public GameObject toNextLevelPart;
    public UILabel toNextLvelDiamondLab;
    public GameObject toNextLevelTextPart;
    public VipNumberDisplayCtrl nextVipInfoLab;
    public UISlider progresSlider;
    public UILabel progressPercentLab;

    public UIGrid PayItemsGrid;
    public UIScrollView payItemScrollView;
    public UIPayItemCtrl payitemPrefab;

    public GameObject viewGameObject;//锁store controller 位置
    public GameObject VipUpLog;
    public GameObject EffectDetel;
    private GridShowInfo<UIPayItemCtrl, PayItemInfoData> payItemGridShowInfo;

    public System.Action<int, int> ClickHandler;
    public System.Action HideCallBack;
    public System.Action ToVipHandler;

    public GameObject VIPShowGO;

    // 玩家升级提示
    [SerializeField]
    private GameObject VIPUpgreadEffect;

    /// <summary>
    /// Item controls are shared with the grid helper, so UpdatePayItems can refresh every shown
    /// item.
    /// </summary>
    private List<UIPayItemCtrl> cacheItemCtrls = new List<UIPayItemCtrl>();

    private void _InitPayItemGrid()
    {
        if (payItemGridShowInfo != null)
            return;

        payItemGridShowInfo = new GridShowInfo<UIPayItemCtrl, PayItemInfoData>(payitemPrefab, PayItemsGrid, cacheItemCtrls);
        // The callback reads ClickHandler when each item is set up, so the handler must be
        // assigned before the grid is filled.
        payItemGridShowInfo.InitCallback = (ctrl, data) =>
        {
            ctrl.gameObject.SetActive(true);
            ctrl.DisplayPayItemInfo(data, ClickHandler);
        };
    }

    public void ShowChargePanel(List<PayItemInfoData> payItemInfoDatas)
    {
        // 播放显示动画
        gameObject.SetActive(true);

        EffectDetel.SetActive(false);
        // Hides any upgrade log left over from an earlier opening before the view is shown.
        TweenControlTips.HideTweenControl(VipUpLog, SetEffectFalse);

        TweenControlTips.ShowTweenControl(viewGameObject);

        _InitPayItemGrid();
        _UpdataPayInfoItems(payItemInfoDatas);

        SystemShield.SetMoudleEntrance(VIPShowGO, GameMoudle.Vip);
    }

    public void UpdatePayItems()
    {
        for (int index = 0; index < cacheItemCtrls.Count; index++)
        {
            cacheItemCtrls[index].UpdateInfo();
        }
    }

    public void UpdateVipInfo(int vipgrade)
    {
        int levelUpNeed, nowExp;
        // Progress is read for the grade after the player's current one, taken from the player
        // attribute rather than from vipgrade. Example: nowExp 300 and levelUpNeed 1000 give a
        // slider value of 0.3, the label 300/1000 and 700 remaining.
        SingletonVirtualDataBase<VipInfoDB>.Instance.GetVipUpgradeInfo(GameMainController.Instance.MainActorAttr.VIPGrade + 1, out levelUpNeed, out nowExp);
        progresSlider.value = (float)nowExp / (float)levelUpNeed;
        progressPercentLab.text = string.Format("{0}/{1}", nowExp, levelUpNeed);
        nowVipInfo.ShowNumber(vipgrade);
        toNextLevelPart.gameObject.SetActive(vipgrade != SingletonVirtualDataBase<VipInfoDB>.Instance.MaxGrade);
        nextVipInfoLab.gameObject.SetActive(vipgrade != SingletonVirtualDataBase<VipInfoDB>.Instance.MaxGrade);
        // At max grade the next-level parts are hidden and no remaining amount is shown.
        if (vipgrade == SingletonVirtualDataBase<VipInfoDB>.Instance.MaxGrade)
            return;

        int nextProgress = levelUpNeed - nowExp;
        toNextLvelDiamondLab.text = string.Format("[ff7999]{0}", nextProgress);

        // 根据当前所持百钻位数来定位文字位置
        if (nextProgress > 100)
        {
            // Shifts the text right by 10 for each digit beyond two: 700 gives 10 and 12000 gives
            // 30, while 100 or less stays at 0.
            toNextLevelTextPart.transform.localPosition = new Vector3(10 * (nextProgress.ToString().Length - 2), toNextLevelTextPart.transform.localPosition.y, toNextLevelTextPart.transform.localPosition.z);
        }
        else
        {
            toNextLevelTextPart.transform.localPosition = new Vector3(0, toNextLevelTextPart.transform.localPosition.y, toNextLevelTextPart.transform.localPosition.z);
        }

        nextVipInfoLab.ShowNumber(vipgrade + 1);
    }
    
    private void _UpdataPayInfoItems(List<PayItemInfoData> payItemInfoDatas)
    {
        UI_CommonLogic.ShowScrollGrid(payItemGridShowInfo, payItemInfoDatas);
        payItemScrollView.ResetPosition();
    }

    public void HideView()
    {
        TweenControlTips.HideTweenControl(viewGameObject, () =>
        {
            gameObject.SetActive(false);
            GlobalFunc.InvokeCallback(HideCallBack);

        }
        );
    }

    public void OnToVipClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        Protocols.DisableSystemEffectReq sendDisableHelper = new Protocols.DisableSystemEffectReq();
        sendDisableHelper.SystemType = Protocols.ESystemType.Vip;
        // The disable request for the Vip system is sent before the view starts hiding.
        NetworkLogic.SendProto(sendDisableHelper, false);

        // Unlike HideView, this path neither deactivates the object nor runs HideCallBack.
        TweenControlTips.HideTweenControl(viewGameObject, () =>
        {
            GlobalFunc.InvokeCallback(ToVipHandler);
        }
        );
    }

    public void ShowVipUpgreadEffect()
    {
        EffectDetel.SetActive(true);
        TweenControlTips.ShowTweenControl(VipUpLog, SetEffectTrue);
        // Started by name; after three seconds the coroutine hides the upgrade log tween.
        StartCoroutine("HideVipUpgreadEffect");
    }

    private IEnumerator HideVipUpgreadEffect()
    {
        yield return new WaitForSeconds(3.0f);
        TweenControlTips.HideTweenControl(VipUpLog, SetEffectFalse);
    }

    private void SetEffectFalse()
    {
        VIPUpgreadEffect.SetActive(false);
    }

    private void SetEffectTrue()
    {
        VIPUpgreadEffect.SetActive(true);
    }

}
