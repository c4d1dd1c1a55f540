/*
 * Stores the level-fall exchange response for one activity and exposes its exchange goods. The
 * entry state is true whenever a response of the expected type is stored; before that,
 * ExchangeGoods is null and the id is 0.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class ActivityLevelFallExchangeDetailInfo : IActivityDetailDataInfo
{
    private ActivityLevelFallExchangeInfoRsp LevelFallExchangeInfo;

    public int GetActivityId()
    {
        return LevelFallExchangeInfo != null ? LevelFallExchangeInfo.id : 0;
    }

    public Dictionary<int, List<ActivitySuitExchange>> ExchangeGoods
    {
        get
        {
            if (LevelFallExchangeInfo == null)
            {
                return null;
            }
            return LevelFallExchangeInfo.ExchangeGoods;
        }
    }

    public bool GetState()
    {
        if (LevelFallExchangeInfo != null)
        {
            return true;
        }
        return false;
    }

    public void Serialize(ProtoBody body)
    {
        LevelFallExchangeInfo = body as ActivityLevelFallExchangeInfoRsp;
    }

}
