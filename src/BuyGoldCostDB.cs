/*
 * Answers how many times gold or stamina may be bought and what each purchase costs and yields.
 * The purchase limit combines a base count from ConstValueDB with a VIP bonus that VipInfoDB gives
 * for the player's VIP grade. Per-purchase cost and yield come from two inspector lists keyed by
 * purchase number. Instance is set in Awake and cleared in OnDestroy, so these calls need the
 * object alive.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;
using OtomeVipData;

#region Server

/// <summary>
///     购买金币花费信息表
/// </summary>
public class BuyGoldCostDB : MonoBehaviour
{
    public static BuyGoldCostDB Instance;

    [SerializeField] private List<BuyGoldCostInfo> buyGoldInfos = new List<BuyGoldCostInfo>();
    [SerializeField] private List<BuyStaminaCostInfo> buyStaminaInfos = new List<BuyStaminaCostInfo>();

    /// <summary>
    ///     获取购买金币购买的最大上限
    /// </summary>
    public int GetBuyMaxCount(RewardType rewardType)
    {
        return _GetMaxInfo(rewardType);
    }

    /// <summary>
    ///     获取当前可以购买金币和体力的最大上限
    /// </summary>
    int _GetMaxInfo(RewardType rewardType)
    {
        int maxValue = 0;
        // Only Gold selects the gold keys; every other RewardType is treated as stamina, both here
        // and for the VIP bonus below.
        if (rewardType == RewardType.Gold)
        {
            maxValue = ConstValueDB.Instance.GetConstByKey("NormalBuyGoldTimes");
        }
        else
        {
            maxValue = ConstValueDB.Instance.GetConstByKey("NormalBuyStaminaTimes");
        }

        // 如果vip表还有没给批完，找不到会返回默认值0
        int currVipLev = GameMainController.Instance.MainActorAttr.VIPGrade;
        VipPrivilegeData privilege = VipInfoDB.Instance.GetVipPrivilegeData(currVipLev);
        if (privilege != null)
        {
            int otherValues =  (rewardType != RewardType.Gold ? privilege.AddBuyStaminaTimes : privilege.AddBuyGoldTimes);
            // For example, a NormalBuyGoldTimes of 5 with an AddBuyGoldTimes of 3 gives a limit of
            // 8; a key missing from ConstValueDB contributes 0.
            maxValue += otherValues;
        }

        return maxValue;
    }

    /// <summary>
    ///     获取购买的花费和得到的金币数
    /// </summary>
    /// <param name="time">购买次数</param>
    /// <param name="costDiamondValue">花费的钻石数</param>
    /// <param name="getGoldsValue">得到的金币数</param>
    public void GetBuyGoldInfo(int time, out int costDiamondValue, out int getGoldsValue)
    {
        BuyGoldCostInfo data = new BuyGoldCostInfo();
        bool isConfigInfo = false;
        for (int i = 0; i < buyGoldInfos.Count; i++)
        {
            if (buyGoldInfos[i].Time == time)
            {
                data = buyGoldInfos[i];
                isConfigInfo = true;
                break;
            }
        }

        // When no row matches this purchase number and more than one row is configured, the last
        // row prices all later purchases; otherwise the values of the newly constructed
        // BuyGoldCostInfo are returned.
        if (!isConfigInfo && buyGoldInfos.Count > 1)
        {
            data = buyGoldInfos[buyGoldInfos.Count - 1];
        }

        getGoldsValue = data.CanGetGoldValeu;
        costDiamondValue = data.CostDiamondValue;
    }

    public void GetBuyStaminaInfo(int time, out int costDiamondValue, out int getStaminaValue)
    {
        BuyStaminaCostInfo data = new BuyStaminaCostInfo();
        bool isConfigInfo = false;
        for (int i = 0; i < buyStaminaInfos.Count; i++)
        {
            if (buyStaminaInfos[i].Time == time)
            {
                data = buyStaminaInfos[i];
                isConfigInfo = true;
                break;
            }
        }

        // Same fallback as for gold: the last stamina row, when there is more than one row.
        if (!isConfigInfo && buyStaminaInfos.Count > 1)
        {
            data = buyStaminaInfos[buyStaminaInfos.Count - 1];
        }

        costDiamondValue = data.CostDiamondValue;
        getStaminaValue = data.GetStaminaValue;
    }

    #region unity event

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    #endregion
}
#endregion
