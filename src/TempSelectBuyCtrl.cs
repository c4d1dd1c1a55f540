/*
 * Shows a dialog for buying more outfit selections with diamonds. One instance is loaded from a
 * prefab on the first Show and kept in a static field until it is destroyed, when the asset is
 * unloaded. Show sets the activity id, registers the purchase response handler, stores the
 * settings and callback, then shows the remaining count. A purchase checks the diamond balance
 * before sending its request, and a matching success response adds the bought count to the
 * remaining count and reports it through the callback.
 */
using UnityEngine;
using Protocols;

public class TempSelectBuyCtrl : NetworkBehaviour
{
    public const string TemplateName = "Template_SelectBuyCount";
    private static TempSelectBuyCtrl mTempSelectBuy;

    [SerializeField]
    private UILabel uiRemainCount;
    [SerializeField]
    private GameObject TweenGo;
    [SerializeField]
    private UILabel uiOnceCost;
    [SerializeField]
    private UILabel uiTenCost;
    
    /// <summary>
    /// Selections requested by the last purchase; set before the balance check and added on
    /// success.
    /// </summary>
    private int currBuyCount;
    private int currRemainCount;

    private SelectClothesInfoData mLocalInfo;

    private System.Action<int> onBuySuccess;
    private int activityId;


    void OnDestroy()
    {
        // Clearing the static field makes the next Show load the prefab again.
        mTempSelectBuy = null;
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, TemplateName);
    }

    /// <summary>
    /// 打开Template
    /// </summary>
    /// <param name="remainCount"></param>
    /// <returns></returns>
    public static TempSelectBuyCtrl Show(int remainCount, int belongActivityId, SelectClothesInfoData localInfo, System.Action<int> buySuccess = null)
    {
        if (mTempSelectBuy == null)
        {
            mTempSelectBuy = ResourceMgr.LoadAsset<TempSelectBuyCtrl>(AssetManage.AssetType.Prefab, TemplateName);
        }

        if (mTempSelectBuy != null)
        {
            mTempSelectBuy.gameObject.SetActive(true);

            mTempSelectBuy.activityId = belongActivityId;
            mTempSelectBuy.InitNet();
            // Settings are stored before UpdateUI, which reads the free count from them.
            mTempSelectBuy.InitData(localInfo, buySuccess);
            mTempSelectBuy.UpdateUI(remainCount);

            TweenControlTips.ShowTweenControl(mTempSelectBuy.TweenGo, null);
        }

        return mTempSelectBuy;
    }

    /// <summary>
    /// 初始化本地数据
    /// </summary>
    void InitData(SelectClothesInfoData localInfo, System.Action<int> buySuccess)
    {
        mLocalInfo = localInfo;
        onBuySuccess = buySuccess;

        if (uiOnceCost)
            uiOnceCost.text = localInfo.BuyOneTimeCostDiamond.ToString();
        if (uiTenCost)
            uiTenCost.text = localInfo.BuyTenTimeCostDiamond.ToString();
    }

    /// <summary>
    /// 更新剩余数据
    /// </summary>
    /// <param name="remainCount"></param>
    public void UpdateUI(int remainCount)
    {
        if (uiRemainCount != null)
        {
            // Shows remaining over free count, e.g. 3/5.
            uiRemainCount.text = string.Format("{0}/{1}", remainCount, mLocalInfo.FreeCount);
            currRemainCount = remainCount;
        }
    }

    public void OnLeftClick()
    {
        SendProto(mLocalInfo.BuyOneTimeAddCount, mLocalInfo.BuyOneTimeCostDiamond);
    }

    public void OnRightClick()
    {
        SendProto(mLocalInfo.BuyTenTimeAddCount, mLocalInfo.BuyTenTimeCostDiamond);
    }

    public void OnCloseClick()
    {
        TweenControlTips.HideTweenControl(mTempSelectBuy.TweenGo, () =>
            {
                gameObject.SetActive(false);
            });
    }

    private void SendProto(int addCount, int costCount)
    {
        currBuyCount = addCount;
        // Without enough diamonds no request is sent, and the shortage handling runs instead.
        if (GlobalFunc.CheckTokenBalance(RewardType.Diamond, costCount))
        {
            SelectClothesBuySelectCountReq proto = new SelectClothesBuySelectCountReq();
            proto.BuyCount = currBuyCount;
            proto.id = activityId;
            NetworkLogic.SendProto(proto, true);
        }
        else
        {
            GlobalFunc.DoTokenNotEnough(RewardType.Diamond);
        }
    }

    void InitNet()
    {
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_SELECTCLOTHES_BUYCOUNT_RSP, OnSelectClothesBuySelectCountRsp);
    }

    /// <summary>
    /// 购买成功回调
    /// </summary>
    /// <param name="proto"></param>
    private void OnSelectClothesBuySelectCountRsp(Protocol proto)
    {
        SelectClothesBuySelectCountRsp rsp = NetworkLogic.ParseProtocol<SelectClothesBuySelectCountRsp>(proto);
        // Responses with an error or for another activity are ignored.
        if (rsp.Errcode == 0 && rsp.id == activityId)
        {
            // The new remaining count is the bought count plus the previous one, e.g. 10 bought
            // with 2 left gives 12.
            int reminCount = currBuyCount + currRemainCount;
            UpdateUI(reminCount);
            if (onBuySuccess != null)
                onBuySuccess(reminCount);
        }
    }
}
