/*
 * Holds the friend screen's data: the friend list, pending applies, recommended roles, received
 * gifts and remaining stamina. Serialize methods rebuild each list from a server response. Every
 * raw FriendInfo is wrapped in a FriendNetInfo that adds clothes, rank, the current-role flag and
 * a gift cooldown. The friend list is sorted through FriendNetInfo.CompareTo and re-ranked from 1
 * after each sort. Lookups pick one of the three lists through a FriendsView value. Static helpers
 * convert between role ids and player ids.
 */
using System;
using System.Collections.Generic;
using Protocols;

public class FriendNetInfo : IComparable<FriendNetInfo>
{
    public readonly Protocols.FriendInfo RawInfo;
    public List<int> Clothes;
    /// <summary>
    /// Gives -1 when there is no raw info; otherwise the converted role id is cast to int.
    /// </summary>
    public int PlayerId { get { return RawInfo == null ? -1 : (int)FriendsNetDatas.Trans2PlayerId(RawInfo.roleId); } }
    public int Rank;

    public TimeSpan SendCDSpan;
    /// <summary>
    /// MinValue means no cooldown is running.
    /// </summary>
    private DateTime sendCDTarget = DateTime.MinValue;
    public DateTime SendGiftTime
    {
        get { return RawInfo.sendGiftTime; }
        // Setting a real time also sets the cooldown end. Example: a gift sent at 12:00 with the
        // FriendSendGiftCD constant unset (0) gives an end of 15:00.
        set
        {
            RawInfo.sendGiftTime = value;
            if (value != DateTime.MinValue)
            {
                int sendCdTime = ConstValueDB.Instance.GetConstByKey("FriendSendGiftCD");
                //防止没有配置好CD时间
                sendCDTarget = value + TimeSpan.FromHours(sendCdTime == 0 ? 3 : sendCdTime);
            }
        }
    }
    public bool IsCurRole;

    public FriendNetInfo(Protocols.FriendInfo info)
    {
        RawInfo = info;
        // Runs the setter so a send time that arrives from the server starts the cooldown locally.
        SendGiftTime = info.sendGiftTime;
    }

    public bool CanSendStamina
    {
        get
        {
            // Reading this property also refreshes SendCDSpan. Once the span is no longer positive
            // it clears the end time, so later reads return true without recomputing.
            if (RawInfo.sendGiftTime != DateTime.MinValue &&
                sendCDTarget != DateTime.MinValue)
            {
                SendCDSpan = SyncTime.DiffTimeSpan(sendCDTarget);
                if (SendCDSpan > TimeSpan.Zero)
                    return false;
                SendCDSpan = TimeSpan.Zero;
                sendCDTarget = DateTime.MinValue;
            }

            return true;
        }
    }

    /// <summary>
    /// 比较函数
    /// </summary>
    public int CompareTo(FriendNetInfo other)
    {
        // Sorts by more clothes first, then by higher level, then by lower player id. Example:
        // clothesCount 10 against 7 gives 7 - 10 = -3, so this entry sorts first.
        if (ReferenceEquals(this, other)) return 0;

        if (other == null) return 1;

        //1.角色装扮
        if (RawInfo.clothesCount != other.RawInfo.clothesCount)
        {
            return other.RawInfo.clothesCount - RawInfo.clothesCount;
        }
        //2.等级
        if (RawInfo.level != other.RawInfo.level)
        {
            return other.RawInfo.level - RawInfo.level;
        }
        //3.Id
        if (PlayerId != other.PlayerId)
        {
            return PlayerId - other.PlayerId;
        }

        return 0;
    }
}

public class FriendsNetDatas
{
    public readonly List<FriendNetInfo> Friends = new List<FriendNetInfo>();
    public readonly List<FriendNetInfo> Applies = new List<FriendNetInfo>();
    public List<Protocols.GiftInfo> Gifts;
    public int StaminaRemain { get; private set; }
    public readonly List<FriendNetInfo> Recommends = new List<FriendNetInfo>();
    public FriendNetInfo SelfInfo { get; private set; }

    private List<FriendNetInfo> GetInfoList(FriendsView view)
    {
        switch (view)
        {
            case FriendsView.Apply:
                return Applies;
            case FriendsView.Rank:
                return Friends;
            case FriendsView.Recommend:
                return Recommends;
        }
        // Any other view gets a fresh empty list, so lookups find nothing and changes to that list
        // are not kept.
        return new List<FriendNetInfo>();
    }

    public FriendNetInfo FindFriendInfo(FriendsView view, ulong roleId)
    {
        List<FriendNetInfo> infos = GetInfoList(view);
        for (int i = 0, count = infos.Count; i < count; i++)
        {
            if (infos[i].RawInfo.roleId == roleId)
                return infos[i];
        }
        return null;
    }

    public FriendNetInfo GetRankInfo(ulong roleId)
    {
        FriendNetInfo info = FindFriendInfo(FriendsView.Rank, roleId);
        if (info == null)
            Logger.LogWarning(string.Format("Can't find friend info by roleId = {0} in Friends.", roleId));
        return info;
    }

    public FriendNetInfo GetApplyInfo(ulong roleId)
    {
        FriendNetInfo info = FindFriendInfo(FriendsView.Apply, roleId);
        if (info == null)
            Logger.LogWarning(string.Format("Can't find friend info by roleId = {0} in Applies.", roleId));
        return info;
    }

    private static void RemoveInfo(List<FriendNetInfo> datas, ulong roleId)
    {
        // Walks from the end and removes only the first match it meets. Entries passed before the
        // match get Rank set to their index.
        for (int i = datas.Count - 1; i >= 0; i--)
        {
            if (datas[i].RawInfo.roleId == roleId)
            {
                datas.RemoveAt(i);
                break;
            }
            datas[i].Rank = i;
        }
    }

    public void RemoveApply(ulong roleId)
    {
        RemoveInfo(Applies, roleId);
    }

    public void RemoveFriend(ulong roleId)
    {
        RemoveInfo(Friends, roleId);
    }

    /// <summary>
    /// Moves the entry from Applies to Friends, then re-sorts so every Rank is recomputed.
    /// </summary>
    public void AgreeApply(ulong roleId)
    {
        FriendNetInfo info = GetApplyInfo(roleId);
        if (info == null)
            return;

        RemoveApply(roleId);
        Friends.Add(info);
        FriendsSort();
    }

    public List<int> GetFriendClothes(FriendsView view, ulong roleId)
    {
        FriendNetInfo info = FindFriendInfo(view, roleId);
        if (info != null)
            return info.Clothes;
        return null;
    }

    public bool HasFriend(ulong roleId)
    {
        FriendNetInfo result = Friends.Find((FriendNetInfo netInfo) => { return netInfo.RawInfo.roleId == roleId; });
        return null != result;
    }

    public void UpdateClothes(FriendsView view, ulong roleId, List<int> clothes)
    {
        FriendNetInfo info = FindFriendInfo(view, roleId);
        if (info == null)
            return;

        info.Clothes = clothes;
    }

    public void UpdateSendStaminaTime(List<ulong> roleIds)
    {
        FriendNetInfo info = null;
        DateTime now = SyncTime.CurServerTime;
        // Stamps the same server time on every listed friend, which starts each one's cooldown.
        // Ids not in Friends are logged by GetRankInfo and skipped.
        for (int i = 0, count = roleIds.Count; i < count; i++)
        {
            info = GetRankInfo(roleIds[i]);
            if (info == null)
                continue;
            info.SendGiftTime = now;
        }
    }

    public void RemoveGifts(List<Protocols.GiftFriend> gifts)
    {
        if (Gifts == null || gifts == null)
            return;

        Protocols.GiftInfo info = null;
        Protocols.GiftFriend gift = null;
        // Runs backwards so RemoveAt does not shift entries not yet checked. A gift matches only
        // on both role id and time. Each match lowers StaminaRemain by 2, so three matches lower
        // it by 6.
        for (int i = Gifts.Count - 1; i >= 0; i--)
        {
            info = Gifts[i];
            gift = gifts.Find((Protocols.GiftFriend item) => { return item.roleId == info.roleId && item.time == info.giftTime; });
            if (gift != null)
            {
                Gifts.RemoveAt(i);
                StaminaRemain -= 2;
            }
        }
    }

    public void SerializeFriendList(Protocols.FriendListRsp rsp)
    {
        if (rsp == null)
            return;

        FriendNetInfo info = null;
        ulong curRoleId = GameMainController.Instance.RoleId;
        //1.序列化好友列表
        Friends.Clear();
        for (int i = 0, count = rsp.friends.Count; i < count; i++)
        {
            info = new FriendNetInfo(rsp.friends[i]);
            Friends.Add(info);

            // SelfInfo is set only on a match, so a list without the current role leaves the
            // previous value in place.
            if (info.RawInfo.roleId == curRoleId)
            {
                SelfInfo = info;
                info.IsCurRole = true;
            }
            else
            {
                info.IsCurRole = false;
            }
        }
        //1.1对好友列表进行排序
        FriendsSort();
        //1.2在好友列表中找到自身Info
        if (Friends.Count > 0)
        {
            // rsp.clothes is attached to the entry marked as the current role, wherever it sorts.
            FriendNetInfo self = Friends.Find((FriendNetInfo netInfo) => { return netInfo.IsCurRole; });
            if (self != null)
                self.Clothes = rsp.clothes;
        }
        else
        {
            Logger.LogWarning("FriendList's count is 0.");
        }
        //2.序列化申请列表
        Applies.Clear();
        // Applies are not sorted, and their Rank keeps its default.
        for (int j = 0, count = rsp.applies.Count; j < count; j++)
        {
            info = new FriendNetInfo(rsp.applies[j]);
            Applies.Add(info);
        }
    }

    public void SerializeRecommendList(Protocols.FriendsRecommendRsp rsp)
    {
        if (rsp == null)
            return;

        FriendNetInfo info = null;
        Recommends.Clear();
        // Keeps at most the first four recommended roles.
        for (int i = 0, count = rsp.roles.Count; i < count && i < 4; i++)
        {
            info = new FriendNetInfo(rsp.roles[i]);
            Recommends.Add(info);
        }
    }

    public void SerializeGifts(Protocols.FriendGiftListRsp rsp)
    {
        if (rsp == null)
            return;

        Gifts = rsp.gifts;
        StaminaRemain = rsp.staminaRemain;
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public void Clear()
    {
        //1.清除好友列表
        Friends.Clear();
        //2.清除申请列表
        Applies.Clear();
        //3.清除礼物列表
        Gifts = null;
    }
    /// <summary>
    /// 好友排序方法
    /// </summary>
    private void FriendsSort()
    {
        // List.Sort uses FriendNetInfo.CompareTo, and ranks then run from 1.
        Friends.Sort();
        for (int i = 0, count = Friends.Count; i < count; i++)
        {
            Friends[i].Rank = i + 1;
        }
    }

    public static ulong Trans2PlayerId(ulong roleId)
    {
        // Keeps the low 40 bits of the role id and adds 100000. Example: a role id with bits 48
        // and 40 set and a low part of 5 gives 100005.
        return (roleId & ((1ul << 40) - 1)) + 100000;
    }

    public static ulong Trans2RoleId(ulong playerId)
    {
        // Subtraction binds tighter than |, so 100000 is taken off first and bits 48 and 40 are
        // then set. 100005 maps back to the example role id above.
        return playerId - 100000 | (1ul << 48) | (1ul << 40);
    }
}
