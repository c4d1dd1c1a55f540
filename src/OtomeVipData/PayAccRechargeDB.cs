using System.Collections.Generic;
using OtomeVipData;

/// <summary>
/// Accumulated top-up milestones. A row with SuitId counts toward that suit; a row with
/// RewardSuitId hands the suit out.
/// </summary>
public class PayAccRechargeDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<PayAccountRechargeData> PayCountDatas = new List<PayAccountRechargeData>();

    public PayAccountRechargeData GetPayAccountItem(int id)
    {
        return PayCountDatas.Find(m => m.ID == id);
    }

    public PayAccountRechargeData GetItemDataBySuitId(int suitId)
    {
        PayAccountRechargeData data = PayCountDatas.Find(m => m.RewardSuitId == suitId);
        return data ?? PayCountDatas.Find(m => m.SuitId == suitId);
    }

    /// <summary>
    /// Suit id to the ids of the milestones that count toward it.
    /// </summary>
    public Dictionary<int, List<int>> GetSuitIds()
    {
        Dictionary<int, List<int>> suits = new Dictionary<int, List<int>>();
        foreach (PayAccountRechargeData data in PayCountDatas)
        {
            if (data.SuitId != 0)
            {
                AddToSuit(suits, data.SuitId, data.ID);
            }
        }
        return suits;
    }

    /// <summary>
    /// As GetSuitIds, with the milestones that hand a suit out counted toward it as well.
    /// </summary>
    public Dictionary<int, List<int>> GetAllSuitIds()
    {
        Dictionary<int, List<int>> suits = GetSuitIds();
        foreach (PayAccountRechargeData data in PayCountDatas)
        {
            if (data.RewardSuitId != 0 && data.RewardSuitId != data.SuitId)
            {
                AddToSuit(suits, data.RewardSuitId, data.ID);
            }
        }
        return suits;
    }

    static void AddToSuit(Dictionary<int, List<int>> suits, int suitId, int id)
    {
        List<int> ids;
        if (!suits.TryGetValue(suitId, out ids))
        {
            ids = new List<int>();
            suits[suitId] = ids;
        }
        ids.Add(id);
    }

    public bool IsHaveUnDrawItem()
    {
        return PayCountDatas.Exists(m => m.DrawState == PayAccountRechargeData.DrawStateEnum.CanDraw);
    }
}
