/*
 * Keeps the server's daily sign-in reward response and derives entry states from its reward map.
 * Serialize only stores the response; the getters scan its entries and fall back to false, None or
 * an empty dictionary while nothing is stored. The activity id comes from the local activity
 * table, not from the response.
 */
using System.Collections.Generic;
using Protocols;

public class ActivityDailySignInDetailData : IActivityDetailDataInfo
{
    private GetSignInRewardInfoRsp SignInData;
    /// <summary>
    /// True only when every reward is past Undrawed and None; a missing response counts as not all
    /// drawn, while an empty reward map counts as all drawn.
    /// </summary>
    public bool IsAllDrawed()
    {
        if (SignInData == null)
        {
            return false;
        }
        foreach (var data in SignInData.SignInRewardDatas.Values)
        {
            if (data.State == ESignInRewardState.Undrawed || data.State == ESignInRewardState.None)
            {
                return false;
            }
        }
        return true;
    }

    public int GetActivityId()
    {
        int id = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(ActivityType.DailySignInReward);
        return id;
    }

    public Dictionary<int, SignInRewardData> GetSignInDatas
    {
        get
        {
            if (SignInData == null)
            {
                return new Dictionary<int, SignInRewardData>();
            }
            return SignInData.SignInRewardDatas;
        }
    }

    public GetSignInRewardInfoRsp  GetSignInNetData
    {
        get { return SignInData; }
    }

    /// <summary>
    /// Returns the state of the first item-type reward whose value equals itemId, or None when no
    /// entry matches.
    /// </summary>
    public ESignInRewardState GetItemDrawState(int itemId)
    {
        if (SignInData != null)
        {
            foreach (var data in SignInData.SignInRewardDatas.Values)
            {
                if (data.Type == RewardType.Item && data.Value == itemId)
                {
                    return data.State;
                }
            }
        }
        return ESignInRewardState.None;
    }

    public void Serialize(ProtoBody body)
    {
        SignInData = body as GetSignInRewardInfoRsp;
    }

    /// <summary>
    /// Unlike IsAllDrawed, only Undrawed counts here, so None entries leave the entry without a
    /// prompt.
    /// </summary>
    public bool GetState()
    {
        if (SignInData == null)
        {
            return false;
        }
        foreach (var pair in SignInData.SignInRewardDatas)
        {
            if (pair.Value.State == ESignInRewardState.Undrawed)
            {
                return true;
            }
        }
        return false;
    }
}
