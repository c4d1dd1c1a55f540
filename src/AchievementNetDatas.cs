/*
 * Keeps the client's copy of achievement records and the set of achievement ids already shown as
 * popups. SerializeAchievementList replaces both from a list response, and UpdateAchievementInfo
 * merges single updates into the records. The query methods read the records. GetActiveAchievement
 * combines the records with AchievementDB's series links to find the nearest held achievement in a
 * chain.
 */
using System.Collections.Generic;
using Protocols;

/// <summary>
/// 成就后台数据
/// </summary>
public class AchievementNetDatas
{
    /// <summary>
    /// Stays null until the first popup or list response; null here means nothing has been shown
    /// yet.
    /// </summary>
    private List<int> popupedAchiments;
    private List<Protocols.AchievementInfo> achievementInfos = new List<Protocols.AchievementInfo>();
    public List<Protocols.AchievementInfo> AchievementInfos
    {
        get { return achievementInfos; }
    }

    /// <summary>
    /// 弹出成就
    /// </summary>
    public bool PopupAchievement(int id)
    {
        // Returns true the first time an id is seen and false afterwards, so each popup is shown
        // once.
        if (popupedAchiments == null)
        {
           popupedAchiments = new List<int> { id };
            return true;
        }

        if (!popupedAchiments.Contains(id))
        {
            popupedAchiments.Add(id);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 序列化成就列表
    /// </summary>
    public void SerializeAchievementList(GetAchievementListRsp rsp)
    {
        // If the response carries no id list, this becomes null again and the next popup recreates
        // it lazily.
        popupedAchiments = rsp.PopupedAchimentIds;
        achievementInfos = rsp.AchievementInfos;
    }

    /// <summary>
    /// 更新成就信息
    /// </summary>
    public void UpdateAchievementInfo(AchievementInfo info)
    {
        // A known id is updated field by field, so anything already holding that record object
        // sees the new values. An unknown id appends the incoming object itself.
        var curAchiInfo = achievementInfos.Find((AchievementInfo m) => { return m.Id == info.Id; });
        if (curAchiInfo != null)
        {
            curAchiInfo.Progress = info.Progress;
            curAchiInfo.State = info.State;
            curAchiInfo.UnlockGrade = info.UnlockGrade;
            curAchiInfo.Boundary = info.Boundary;
        }
        else
        {
            achievementInfos.Add(info);
        }
    }

    /// <summary>
    /// 是否有未领取的活动奖励
    /// </summary>
    /// <returns></returns>
    public bool HasAchieveReward()
    {
        foreach (AchievementInfo info in achievementInfos)
            if (info.State == AchieveState.Reached) return true;
        return false;
    }

    /// <summary>
    /// 获得成就详细信息
    /// </summary>
    public AchievementInfo GetAchievementInfo(int id)
    {
        return achievementInfos.Find((AchievementInfo m) => { return m.Id == id; });
    }

    /// <summary>
    /// 获得激活成就的ID
    /// </summary>
    /// <param name="id"></param>
    /// <param name="prev">true为上一个，false为下一个</param>
    /// <returns>返回-1则未找到当前成就的信息</returns>
    public int GetActiveAchievement(int id, bool prev = true)
    {
        // Follows PreId (prev) or NextId links, with 0 ending the chain, until an id with a local
        // record is found. Example: id 3 links back to 2, which has no record, and 2 links back to
        // 1, which has one, so the result is 1. Non-series ids, unknown ids and chains that run
        // out give -1.
        int specialId = -1;
        AchievementData aData = AchievementDB.Instance.GetAchievement(id);

        if (aData != null)
        {
            if (aData.AchiType == AchievementType.AT_SERIES)
            {
                int checkId = prev ? aData.PreId : aData.NextId;

                if (checkId != 0)
                {
                    if (HasAchievement(checkId))
                    {
                        return checkId;
                    }
                    else
                    {
                        specialId = GetActiveAchievement(checkId, prev);
                    }
                }
            }
        }
        return specialId;
    }

    /// <summary>
    /// 是否拥有这个活动（已解锁的）
    /// </summary>
    /// <param name="id">成就ID</param>
    /// <returns></returns>
    private bool HasAchievement(int id)
    {
        return GetAchievementInfo(id) != null;
    }
}
