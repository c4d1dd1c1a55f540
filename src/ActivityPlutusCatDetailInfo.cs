/*
 * Stores the PlutusCat response and exposes its current grade, 0 until one arrives. The prompt is
 * on whenever a response of this type is stored, so each such Serialize is followed by a new
 * activity list request.
 */
using Protocols;
using UnityEngine;

public class ActivityPlutusCatDetailInfo : IActivityDetailDataInfo
{
    private ActivityPlutusCatInfoRsp plutusCatInfo;

    /// <summary>
    /// 活动ID
    /// </summary>
    public int GetActivityId()
    {
        return plutusCatInfo != null ? plutusCatInfo.id : 0;
    }

    /// <summary>
    /// 当前领取的档位
    /// </summary>
    public int CurPlutusCatGrade
    {
        get { return plutusCatInfo != null ? plutusCatInfo.CurPlutusCatGrade : 0; }
    }

    public bool GetState()
    {
        return plutusCatInfo != null;
    }

    public void Serialize(ProtoBody body)
    {
        plutusCatInfo = body as ActivityPlutusCatInfoRsp;
        if (GetState())
        {
            NetworkLogic.SendProto(new ActivityListReq(),false);
        }
    }
}
