/*
 * Client-side cache for guild state kept from network responses. Serialize and Update methods
 * store or wrap the raw protocol objects: guild details become SociatyNetInfo and members become
 * MemberNetInfo, with display fields filled from the badge, organization and permission tables.
 * Changes the UI watches are raised through NotifyProperty. SerializeMyInfo must run before the
 * members that read curGuildInfo, such as AddSociatyExp, the donate counts and the wish values.
 * After that call, MySociatyInfo.RawInfo and curGuildInfo.guild are the same object.
 */
using System.Collections.Generic;
using System;
using Protocols;

public class SociatyNetDatas : AspectBase
{
    /// <summary>
    /// 拉排行榜时间间隔 单位s
    /// </summary>
    public const float RefreshInterval = 300f;

    /// <summary>
    /// Table caches loaded on first use by the private properties below.
    /// </summary>
    private SociatyBadgeDB badgeDB;
    private SociatyOrganizationDB organDB;
    private SociatyPermissionDB permissionDB;

    public readonly List<SociatyNetInfo> RecommendList = new List<SociatyNetInfo>();

    public readonly List<SociatyNetInfo> RankList = new List<SociatyNetInfo>();

    public List<ApplyInfo> ApplyList = new List<ApplyInfo>();

    public List<MemberNetInfo> MemberList = new List<MemberNetInfo>();

    public MemberNetInfo MyMemberInfo;

    public readonly Dictionary<ulong, List<int>> RoleClothes = new Dictionary<ulong, List<int>>();

    public readonly SociatyNetInfo MySociatyInfo = new SociatyNetInfo();

    public System.Collections.Generic.Queue<GuildRedEnvelopeNtf> SendRedPackageInfoDatas = new System.Collections.Generic.Queue<GuildRedEnvelopeNtf>();


    public Dictionary<BuildingType, GuildBuildingRecordRsp> BuidlingRecords =
        new Dictionary<BuildingType, GuildBuildingRecordRsp>();

    public List<GuildMessage> Messages = new List<GuildMessage>();
    /// <summary>
    /// Maximum number of chat messages kept. The constructor replaces the default of 50 with the
    /// configured constant.
    /// </summary>
    private int msgLimit = 50;

    public SociatyNetDatas()
    {
        msgLimit = ConstValueDB.Instance.GetConstByKey("SociatyMsgLimit");
    }

    private SociatyBadgeDB BadgeDB {
        get
        {
            if (null == badgeDB) {
                badgeDB = DatabaseMgr.GetGameDB<SociatyBadgeDB>(false);
            }
            return badgeDB;
        }
    }
    private SociatyOrganizationDB OrganDB {
        get
        {
            if (null == organDB) {
                organDB = DatabaseMgr.GetGameDB<SociatyOrganizationDB>(false);
            }
            return organDB;
        }
    }
    private SociatyPermissionDB PermissionDB {
        get
        {
            if (null == permissionDB) {
                permissionDB = DatabaseMgr.GetGameDB<SociatyPermissionDB>(false);
            }
            return permissionDB;
        }
    }

    /// <summary>
    /// Empties only the member-related collections. Emptying MemberRank lets SyncMemberRank rebuild
    /// the ranking on its next call.
    /// </summary>
    public void Clear()
    {
        ApplyList.Clear();
        MemberList.Clear();
        RoleClothes.Clear();
        MemberRank.Clear();
    }
    /// <summary>
    /// Refreshes oldInfo in place, or a new instance when oldInfo is null, from a raw guild detail.
    /// Returns null for a null detail. Exp counts progress inside the current level: with 1500
    /// total experience and a level threshold of 1000, Exp is 500 out of MaxExp.
    /// </summary>
    public SociatyNetInfo WrapDetail(GuildDetail detail, SociatyNetInfo oldInfo)
    {
        if (detail == null)
        {
            return null;
        }

        if (oldInfo == null)
        {
            oldInfo = new SociatyNetInfo();
        }
        oldInfo.RawInfo = detail;
        oldInfo.BadgeName = BadgeDB.GetSpriteName(detail.emblem);
        SociatyOrganization org = OrganDB.GetData(detail.level);
        if (org != null)
        {
            oldInfo.MaxMember = org.MemberCount;
            oldInfo.Exp = oldInfo.RawInfo.experience - org.Experience;
            oldInfo.MaxExp = org.LevelExp;
        }
        return oldInfo;
    }


    /// <summary>
    /// The response is kept in curGuildInfo. Its guild object becomes MySociatyInfo.RawInfo, so
    /// later edits through either reference change the same data.
    /// </summary>
    public void SerializeMyInfo(GuildInfoRsp rsp)
    {
        curGuildInfo = rsp;
        this.WrapDetail(rsp.guild, MySociatyInfo);

        MemberActRewards = rsp.ActRewards;
        FillRewardItem(MemberActRewards);
        MemberRankRewards = rsp.rankRewards;
        FillRewardItem(MemberRankRewards);
    }

    /// <summary>
    /// Raises each reward's count and value to at least 1, editing the list's items in place.
    /// </summary>
    void FillRewardItem(List<RewardItem> rewards)
    {
        RewardItem item = null;
        for (int i = rewards.Count - 1; i >= 0; i--)
        {
            item = rewards[i];

            item.count = UnityEngine.Mathf.Max(1, item.count);

            item.value = UnityEngine.Mathf.Max(1, item.value);
        }
    }
    public void SerializeRecommend(GuildRecommendRsp rsp)
    {
        this.RecommendList.Clear();
        GuildDetail detail;
        for (int i=0,count=rsp.guilds.Count; i<count; ++i)
        {
            detail = rsp.guilds[i];
            this.RecommendList.Add(this.WrapDetail(detail, null));
        }
    }

    /// <summary>
    /// Resets the player's guild rank to 0, then sets it from whichever listed guild has the same
    /// name. If the guild is not in the list, its rank stays 0.
    /// </summary>
    public void SerializeRank(GuildListRsp rsp)
    {
        this.RankList.Clear();
        if (MySociatyInfo != null && MySociatyInfo.RawInfo != null)
        {
            MySociatyInfo.RawInfo.rank = 0;
        }
        GuildDetail detail;
        for (int i = 0,count=rsp.guilds.Count; i<count; ++i)
        {
            detail = rsp.guilds[i];
            this.RankList.Add(this.WrapDetail(detail, null));

            if (MySociatyInfo != null && MySociatyInfo.RawInfo != null)
            {
                if (rsp.guilds[i].name == MySociatyInfo.RawInfo.name)
                {
                    MySociatyInfo.RawInfo.rank = rsp.guilds[i].rank;
                }
            }
        }
    }

    public GuildPosition MyPosition {
        get
        {
            if (MyMemberInfo == null)
            {
                return GuildPosition.None;
            }
            return MyMemberInfo.RawInfo.pos;
        }
    }

    /// <summary>
    /// Reads as 0 for players who cannot handle applications. The setter stores nothing; it only
    /// raises a change notification, and only for those players.
    /// </summary>
    public int ApplyCount {
        get
        {
            if (this.CanHandleApply)
            {
                return ApplyList.Count;
            }
            return 0;
        }
        set
        {
            if (CanHandleApply)
            {
                NotifyProperty("ApplyCount", value);
            }
        }
    }

    /// <summary>
    /// True for members whose position is None, Vp or Elite; false when no member info is loaded.
    /// </summary>
    public bool CanHandleApply
    {
        get
        {
            if (MyMemberInfo == null)
            {
                return false;
            }
            return MyMemberInfo.RawInfo.pos == GuildPosition.None ||
                   MyMemberInfo.RawInfo.pos == GuildPosition.Vp ||
                   MyMemberInfo.RawInfo.pos == GuildPosition.Elite;
        }
    }

    /// <summary>
    /// Adds the same amount to the player's daily, weekly and total activity and to the guild's
    /// daily and weekly activity. Does nothing unless both raw records are loaded.
    /// </summary>
    public void AddSociatyActivity(int addAct) {
        if (MyMemberInfo != null && MyMemberInfo.RawInfo != null && MySociatyInfo != null && MySociatyInfo.RawInfo != null) {
            MyMemberInfo.RawInfo.dailyAct += addAct;
            MyMemberInfo.RawInfo.grossAct += addAct;
            MyMemberInfo.RawInfo.weeklyAct += addAct;
            MySociatyInfo.RawInfo.dailyAct += addAct;
            MySociatyInfo.RawInfo.weeklyAct += addAct;
        }
    }
    /// <summary>
    /// Recomputes the guild level from the new experience total and rewraps, so MaxMember, Exp and
    /// MaxExp follow any level change. Needs curGuildInfo from SerializeMyInfo.
    /// </summary>
    public void AddSociatyExp(int addExp) {
        if (MySociatyInfo != null && MySociatyInfo.RawInfo != null) {
            MySociatyInfo.RawInfo.experience += addExp;
            curGuildInfo.guild.level = OrganDB.GetLevelByExp(MySociatyInfo.RawInfo.experience);
            WrapDetail(curGuildInfo.guild, MySociatyInfo);
        }
    }

    /// <summary>
    /// Same reuse pattern as WrapDetail. Position holds the permission table's display text for the
    /// raw position.
    /// </summary>
    public MemberNetInfo WrapMember(MemberInfo rawInfo, MemberNetInfo oldInfo)
    {
        if (rawInfo == null)
        {
            return null;
        }
        if (oldInfo == null)
        {
            oldInfo = new MemberNetInfo();
        }
        oldInfo.RawInfo = rawInfo;
        oldInfo.Position = this.PermissionDB.GetChinese(rawInfo.pos);
        return oldInfo;
    }

    public bool GetCloth(ulong roleId, out List<int> cloth)
    {
        return this.RoleClothes.TryGetValue(roleId, out cloth);
    }

    public void UpdateApplyState(int sociatyId, bool isApplyed)
    {
        UpdateApplyState(this.RecommendList, sociatyId, isApplyed);
        UpdateApplyState(this.RankList, sociatyId, isApplyed);
    }

    /// <summary>
    /// Updates only the first guild with a matching id in the given list.
    /// </summary>
    void UpdateApplyState(List<SociatyNetInfo> sociaties, int sociatyId, bool isApplyed)
    {
        if (null == sociaties)
        {
            return;
        }
        foreach (SociatyNetInfo sociaty in sociaties)
        {
            if (sociaty.RawInfo.id == sociatyId)
            {
                sociaty.RawInfo.apply = isApplyed;
                break;
            }
        }
    }

    /// <summary>
    /// Removes every application from roleId. The setter notification is raised only when at least
    /// one was removed.
    /// </summary>
    public void RemoveApply(ulong roleId)
    {
        bool changed = false;
        for (int i = this.ApplyList.Count - 1; i >= 0; --i)
        {
            if (this.ApplyList[i].roleId == roleId)
            {
                this.ApplyList.RemoveAt(i);
                changed = true;
            }
        }
        if (changed)
        {
            ApplyCount = this.ApplyList.Count;
        }
    }

    /// <summary>
    /// Removes all entries for roleId, then lowers the guild's member count by one per call.
    /// </summary>
    public void RemoveMember(ulong roleId)
    {
        for (int i = this.MemberList.Count - 1; i >= 0; --i)
        {
            if (this.MemberList[i].RawInfo.roleId == roleId)
            {
                this.MemberList.RemoveAt(i);
            }
        }
        MySociatyInfo.RawInfo.member--;
    }

    /// <summary>
    /// Needs MyMemberInfo to be loaded. A change to the player's own entry is applied to
    /// MyMemberInfo directly and does not re-sort MemberList. Other members are updated and the
    /// list is re-sorted.
    /// </summary>
    public void AdjustMember(ulong roleId, GuildPosition pos)
    {
        if (roleId == this.MyMemberInfo.RawInfo.roleId)
        {
            this.MyMemberInfo.RawInfo.pos = pos;
            this.WrapMember(this.MyMemberInfo.RawInfo, this.MyMemberInfo);
        }
        else
        {
            foreach (MemberNetInfo memberInfo in this.MemberList)
            {
                if (memberInfo.RawInfo.roleId == roleId)
                {
                    memberInfo.RawInfo.pos = pos;
                    this.WrapMember(memberInfo.RawInfo, memberInfo);
                    break;
                }
            }
            this.MemberList.Sort(SortMember);
        }
    }

    /// <summary>
    /// Keeps the response's list object itself. Assigning ApplyCount raises the notification for
    /// the UI.
    /// </summary>
    public void SerializeApply(GuildApplyListRsp rsp)
    {
        this.ApplyList = rsp.candidates;
        this.ApplyCount = this.ApplyList.Count;
    }

    public void UpdateCloth(GetPlayerClothesRsp rsp)
    {
        this.RoleClothes[rsp.roleId] = rsp.clothes;
    }

    /// <summary>
    /// Reuses existing MemberNetInfo objects: with 30 cached and 28 received, the first two are
    /// dropped and the remaining 28 are rewrapped in place. MyMemberInfo is taken by index before
    /// sorting, and it keeps pointing at the same object after the sort.
    /// </summary>
    public void SerializeMember(GuildMemberListRsp rsp)
    {
        ulong selfId = GameMainController.Instance.RoleId;
        int extra = this.MemberList.Count - rsp.members.Count;
        if (extra > 0)
        {
            this.MemberList.RemoveRange(0, extra);
        }
        MemberInfo memberInfo;
        for (int i = 0, count = rsp.members.Count; i < count; ++i)
        {
            memberInfo = rsp.members[i];
            if (i < this.MemberList.Count)
            {
                this.WrapMember(memberInfo, this.MemberList[i]);
            }
            else
            {
                this.MemberList.Add(this.WrapMember(memberInfo, null));
            }
            if (memberInfo.roleId == selfId)
            {
                this.MyMemberInfo = this.MemberList[i];
            }
        }
        this.MemberList.Sort(SortMember);
        if (MySociatyInfo != null && MySociatyInfo.RawInfo != null)
        {
            MySociatyInfo.RawInfo.member = this.MemberList.Count;
        }
    }

    /// <summary>
    /// Orders members by ascending position value, then by higher weekly activity, then by
    /// ascending t.
    /// </summary>
    int SortMember(MemberNetInfo a, MemberNetInfo b)
    {
        if (a == b)
        {
            return 0;
        }
        if (b == null)
        {
            return 1;
        }
        if (a.RawInfo.pos != b.RawInfo.pos)
        {
            return (int)a.RawInfo.pos - (int)b.RawInfo.pos;
        }

        if (a.RawInfo.weeklyAct != b.RawInfo.weeklyAct)
        {
            return b.RawInfo.weeklyAct - a.RawInfo.weeklyAct;
        }
        else
        {
            return a.RawInfo.t.CompareTo(b.RawInfo.t);
        }
    }

    public GuildRedEnvelopeListRsp NetRedPackageInfo { get; private set; }
    public void UpdateRedPackageDatas(GuildRedEnvelopeListRsp redPackageDatas)
    {
        NetRedPackageInfo = redPackageDatas;

        UpdateRedPackageInfo();
    }

    private void UpdateRedPackageInfo()
    {

        this.NotifyProperty("UnDrawRedPackageCount", this.UnDrawRedPackageCount);
    }

    /// <summary>
    /// Counts envelopes whose flag is false. Returns 0 before any list is received.
    /// </summary>
    public int UnDrawRedPackageCount
    {
        get
        {
            int count = 0;
            if (NetRedPackageInfo != null)
            {
                foreach (bool isDraw in NetRedPackageInfo.envelope.Values)
                {
                    if (!isDraw)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
    }

    public void ClearRedPackageNetData()
    {
        NetRedPackageInfo = null;
        RedPackageHistoryInfo = null;
    }

    public GuildRedEnvelopeRecordRsp RedPackageHistoryInfo { get; private set; }

    public void UpdateRedPackageHistory(GuildRedEnvelopeRecordRsp historyInfo)
    {
        this.RedPackageHistoryInfo = historyInfo;
    }

    #region 建筑升级信息

    public List<BuildingLevelupRecord> BuildingLevelUpInfos { get; private set; }

    /// <summary>
    /// Sorts the caller's list in place by building type, then level, keeps that same list, and
    /// credits the guild with experience for the upgrades.
    /// </summary>
    public void UpdateBuildingLevelUpInfo(List<BuildingLevelupRecord> records)
    {
        //排序 
        records.Sort((BuildingLevelupRecord x, BuildingLevelupRecord y) =>
                {
                    if (x.type != y.type)
                        return (int)x.type - (int)y.type;
                    return x.level - y.level;
                });
        BuildingLevelUpInfos = records;
        //升级 社团加经验
        BuildingUpgradeAddSociatyExp(records );
    }
    //建筑升级，计算社团经验
    void BuildingUpgradeAddSociatyExp(List<BuildingLevelupRecord> upGradeInfos)
    {
        int addSociatyExp = 0;
        foreach (BuildingLevelupRecord buildingObj in upGradeInfos)
        {
            Otome.SocialDatas.ScoaityBuildingData buildData = null;
            if (buildingObj.type == BuildingType.Mall)
            {
                buildData = SingletonVirtualDataBase<SociatyMallBuildingGradeInfoDB>.Instance.GetMallBuildingGradeInfoByGrade(buildingObj.level);
            }
            else 
            {
                buildData =  SingletonVirtualDataBase<SociatyGoddessBuildingDB>.Instance.GetGoddessBuildingDataById(buildingObj.level);
            }
            if (buildData != null)
            {
                addSociatyExp += buildData.EXPReward;
            }
        }
        AddSociatyExp(addSociatyExp);
    }

    public void RemoveBuilingLevelItem(BuildingLevelupRecord upgradeInfo)
    {
        if (BuildingLevelUpInfos == null)
            return;
        BuildingLevelUpInfos.Remove(upgradeInfo);
    }
    #endregion

    //清洁次数
    public int CleanDonateTimes
    {
        get
        {
            if (curGuildInfo == null)
                return -1;
            return curGuildInfo.donateGoldCount;
        }
        set
        {
            curGuildInfo.donateGoldCount = value;
            UpdateGodState();
        }
    }

    //维修次数
    public int RepariDonateTimes
    {
        get
        {
            if (curGuildInfo == null)
                return -1;
            return curGuildInfo.donateDiamondCount;
        }
        set
        {
            curGuildInfo.donateDiamondCount = value;
            UpdateGodState();
        }
    }
    void UpdateGodState()
    {
        this.NotifyProperty("IsGodPageHasFreeState", IsGodPageHasFreeState);
    }
    /// <summary>
    /// Gives 2 when both donate counts are nonzero and 1 otherwise. With no guild info both counts
    /// read -1, so the result is 2.
    /// </summary>
    public int IsGodPageHasFreeState
    {
        get
        {
            int  state = (RepariDonateTimes != 0 && CleanDonateTimes != 0 ) ? 2 : 1;
            return state;
        }
    }
 
    public Protocols.GuildBuildingRecordRsp GodBuildingRecordInfo;
    //许愿次数
    public int WishTimes
    {
        get
        {
            return curGuildInfo.prayCount;
        }
        set
        {
            curGuildInfo.prayCount = value;
        }
    }

    /// <summary>
    /// Both values come from the goddess building table row for the current statue level, and are 0
    /// when that building or row is missing.
    /// </summary>
    public int DailyMaxCanWishTime
    {
        get
        {
            if (GoddessBuildingInfo != null)
            {
                Otome.SocialDatas.GoddessBuildingData gbd = SingletonVirtualDataBase<SociatyGoddessBuildingDB>.Instance.GetGoddessBuildingDataById(GoddessBuildingInfo.level);
                if (gbd != null)
                {
                    return gbd.DailyCount;
                }

            }
            return 0;
        }
    }

    public int  WishCostDiamond
    {
        get
        {
            if (GoddessBuildingInfo != null)
            {
                Otome.SocialDatas.GoddessBuildingData gbd = SingletonVirtualDataBase<SociatyGoddessBuildingDB>.Instance.GetGoddessBuildingDataById(GoddessBuildingInfo.level);
                if (gbd != null)
                {
                    return gbd.Diamond;
                }
            }
            return 0;
        }
    }

    public DateTime WishEndTime
    {
        get { return curGuildInfo.tAddition; }
        set { curGuildInfo.tAddition = value; }
    }


    private GuildInfoRsp curGuildInfo;

    public BuildingInfo GoddessBuildingInfo { get; private set; }
    public BuildingInfo MallBuildingInfo { get; private set; }

    /// <summary>
    /// Keeps the latest Statue and Mall entries. If either level differs from a previously known
    /// one, sends one reward list request. The first data received does not trigger it.
    /// </summary>
    public void UpdateBuildingInfo(List<BuildingInfo> buildingInfos)
    {
        bool isUpdateReward = false;
        for (int i = 0; i < buildingInfos.Count; i++)
        {
            if (buildingInfos[i].type == BuildingType.Statue)
            {
                if (!isUpdateReward)
                {
                    isUpdateReward = GoddessBuildingInfo != null && GoddessBuildingInfo.level != buildingInfos[i].level;
                }
                GoddessBuildingInfo = buildingInfos[i];
            }
            else if (buildingInfos[i].type == BuildingType.Mall)
            {
                if (!isUpdateReward)
                {
                    isUpdateReward = MallBuildingInfo != null && MallBuildingInfo.level != buildingInfos[i].level;
                }
                MallBuildingInfo = buildingInfos[i];
            }
        }
        if (isUpdateReward)
        {
            NetworkLogic.SendProto(new Protocols.BuildingLevelupRewardListReq(),false);
        }
    }


    public void SerializeMsg(GuildMessageListRsp rsp)
    {
        this.Messages = rsp.messages;
    }

    /// <summary>
    /// Keeps at most msgLimit messages by dropping the oldest after each append.
    /// </summary>
    public void AppendMsg(GuildMessage msg)
    {
        this.Messages.Add(msg);
        if (this.Messages.Count > this.msgLimit)
        {
            this.Messages.RemoveAt(0);
        }
    }

    public List<QuestInfo> DailyTaskData { get; private set; }

    public void SerializeDailyTaskData(List<QuestInfo> taskDatas)
    {
        DailyTaskData = taskDatas;
    }

    /// <summary>
    /// True only when every daily quest is finished, and also when the list is empty. Needs
    /// DailyTaskData to be set.
    /// </summary>
    public bool IsCanRefreshTask
    {
        get
        {
            foreach (QuestInfo questObj in DailyTaskData)
            {
                if (questObj.State != QuestState.Finish)
                    return false;
            }
            return true;
        }
    }

    public void UpdateSummary(string summary)
    {
        MySociatyInfo.RawInfo.summary = summary;
    }

    public List<GuildPost> SociatyLogs = new List<GuildPost>();

    public void SerializeLogs(GuildPostListRsp rsp)
    {
        SociatyLogs = rsp.posts;
    }

    public void UpdateLog(GuildPostNtf ntf)
    {
        SociatyLogs.Add(ntf.post);
    }

    public List<MemberNetInfo> MemberRank = new List<MemberNetInfo>();

    /// <summary>
    /// Builds the ranking once until Clear empties it. The copy shares MemberNetInfo objects with
    /// MemberList, so YesterdayRank is visible there as well. Members with no activity yesterday
    /// get rank 0: for activity of 40, 25 and 0, the ranks are 1, 2 and 0.
    /// </summary>
    public void SyncMemberRank()
    {
        if (MemberRank.Count > 0)
        {
            return;
        }
        MemberRank = new List<MemberNetInfo>(MemberList);
        MemberRank.Sort(SortMemberByAct);
        if (MyMemberInfo != null)
        {
            MyMemberInfo.YesterdayRank = 0;
        }
        MemberNetInfo info = null;
        for (int i = 0; i < MemberRank.Count; i++)
        {
            info = MemberRank[i];
            if (info.RawInfo.lastdayAct > 0)
            {
                info.YesterdayRank = i + 1;
            }
            else
            {
                info.YesterdayRank = 0;
            }
        }
    }

    int SortMemberByAct(MemberNetInfo a, MemberNetInfo b)
    {
        if (a == b)
        {
            return 0;
        }
        if (b == null)
        {
            return 1;
        }
        return b.RawInfo.lastdayAct - a.RawInfo.lastdayAct;
    }

    public List<RewardItem> MemberActRewards = new List<RewardItem>();

    public List<RewardItem> MemberRankRewards = new List<RewardItem>();
}

public class SociatyNetInfo
{
    public GuildDetail RawInfo;
    public int Exp;
    public string BadgeName;
    public int MaxMember;
    public int MaxExp;

    public SociatyNetInfo()
    {
    }

    /// <summary>
    /// Display id, offset by 1000 from the raw id: raw 5 shows as 1005, and setting 1005 stores 5.
    /// </summary>
    public int ShowId
    {
        get
        {
            return RawInfo.id + 1000;
        }
        set
        {
            this.RawInfo.id = value - 1000;
        }
    }
}

public class MemberNetInfo
{
    public MemberInfo RawInfo;

    public int YesterdayRank;

    public string Position;

    public MemberNetInfo()
    {
    }
}
