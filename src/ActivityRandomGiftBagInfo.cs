/*
 * Keeps the random gift bag response as is; the id comes from its activityid field, and the prompt
 * is on whenever a response of this type is stored.
 */
using Protocols;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class ActivityRandomGiftBagInfo : IActivityDetailDataInfo
{
    private ActivityRandomGiftBagInfoRsp giftBagInfo;

    public ActivityRandomGiftBagInfoRsp GiftBagInfo
    {
        get { return giftBagInfo; }
    }

    public int GetActivityId()
    {
        return giftBagInfo != null ? giftBagInfo.activityid : 0; 
    }

    public bool GetState()
    {
        return giftBagInfo != null;
    }

    public void Serialize(ProtoBody body)
    {
        giftBagInfo = body as ActivityRandomGiftBagInfoRsp;
    }
}
