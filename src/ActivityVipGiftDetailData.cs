/*
 * Holds the VIP detail notification, which maps each gift bag type to grade-keyed reward states.
 * Lookups go by type, then by grade; the entry prompt looks only at the GradeGiftBag type and is
 * on when any grade there can be drawn and has not been drawn.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class ActivityVipGiftDetailData : IActivityDetailDataInfo
{
    private ActivityVipDetailNtf vipGataInfoData;

    public int GetActivityId()
    {
        return vipGataInfoData != null ? vipGataInfoData.id : 0;
    }

    public GiftBagRewardState GetVipGiftState(VipGiftBagType vipGiftType,int vipGrade)
    {
        // A missing type or grade yields null after a warning.
        SortedDictionary< int , GiftBagRewardState> list  = GetVipPackageStates(vipGiftType);
        GiftBagRewardState stateData = null;
        if (list != null)
        {
            list.TryGetValue(vipGrade, out stateData);
        }
        if (stateData == null )
        {
            Logger.LogWarning("Cannot find VipBagData ,the type　is{0} ,vipGrade is{1}",vipGiftType,vipGrade);
        }
        return stateData;
    }

    private SortedDictionary<int, GiftBagRewardState> GetVipPackageStates(VipGiftBagType vipGiftBagType)
    {
        // The new dictionary is replaced by TryGetValue, which writes null on a miss;
        // vipGataInfoData must be set before calling.
        SortedDictionary<int, GiftBagRewardState> data = new SortedDictionary<int, GiftBagRewardState>();
        vipGataInfoData.VipGiftBagStates.TryGetValue(vipGiftBagType, out data);
        return data;
    }

    private bool IsCanDrawDailyGift()
    {
        if (vipGataInfoData == null)
        {
            return false;
        }
        SortedDictionary<int, GiftBagRewardState> vipStateInfo;
        if(vipGataInfoData.VipGiftBagStates.TryGetValue(VipGiftBagType.GradeGiftBag,out vipStateInfo))
        {
            foreach (var item in vipStateInfo)
            {
                // e.g. CanDraw true with HasDraw false counts; grades already drawn do not.
                if (item.Value.CanDraw && !item.Value.HasDraw)
                {
                    return true;
                }
            }
        }
        return false;

    }

    public bool GetState()
    {
        if (vipGataInfoData != null && IsCanDrawDailyGift())
        {
            return true;
        }
        return false;
    }

    public void Serialize(ProtoBody body)
    {
        vipGataInfoData = body as ActivityVipDetailNtf;

    }
}
