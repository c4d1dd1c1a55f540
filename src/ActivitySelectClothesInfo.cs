/*
 * Stores the select-clothes info response, with the prompt on whenever one is stored.
 * UpdateRewardRsp copies SelectClothes from a reward response into the stored info, so Serialize
 * must have stored a response first.
 */
using Protocols;

// ReSharper disable once CheckNamespace
public class ActivitySelectClothesInfo : IActivityDetailDataInfo
{
    private ActivitySelectClothesInfoRsp selectClothesInfoInfo;

    public ActivitySelectClothesInfoRsp SelectClothesInfoInfo
    {
        get { return selectClothesInfoInfo; }
    }

    public int GetActivityId()
    {
        return selectClothesInfoInfo == null ? 0 : selectClothesInfoInfo.id;
    }

    public bool GetState()
    {
        return selectClothesInfoInfo != null;
    }

    public void Serialize(ProtoBody body)
    {
        selectClothesInfoInfo = body as ActivitySelectClothesInfoRsp;
    }

    public void UpdateRewardRsp(ActivitySelectClothesRewardRsp rsp)
    {
        selectClothesInfoInfo.SelectClothes = rsp.SelectClothes;
    }
}
