/*
 * Holds per-system tutorial progress received from the server and answers questions about it:
 * whether a system's guide is complete, which group finished last, whether a group may show again,
 * and whether a group comes after the last finished one. Serialize replaces the whole progress map
 * with the server response and creates the NovicePingpongState helper on first call. UpdateProcess
 * applies a single progress update. NovicePingpongState reads the same data through GetData to
 * compute per-system flags, and pushes them through NotifyProperty when Novity is called.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class NoviceNetDatas
{
	private NovicePingpongState pingpongState;
	private Dictionary<NoviceSystem, NoviceNetData> curSysProgress = new Dictionary<NoviceSystem, NoviceNetData>();

    /// <summary>
    /// A missing system gets a new empty record, which is stored in the map; null comes back only
    /// if the map itself holds a null value for that key.
    /// </summary>
    public NoviceNetData GetData(Protocols.NoviceSystem sys)
    {
        NoviceNetData data = null;
        if (!curSysProgress.TryGetValue(sys, out data))
        {
            data = new NoviceNetData();
            curSysProgress[sys] = data;
        }
        return data;
    }

    /// <summary>
    /// 判断某个系统以前是否完成了新手引导
    /// </summary>
    public bool IsComplete(Protocols.NoviceSystem sys)
    {
        NoviceNetData data = GetData(sys);
        return null != data && data.IsComplete;
    }

    /// <summary>
    /// 取得上次完成的引导组
    /// </summary>
    public int GetLastGroupId(Protocols.NoviceSystem sys)
    {
        NoviceNetData data = GetData(sys);
        if (null == data)
            return 0;
        return data.LastFinishGroup;
    }

    /// <summary>
    /// 判断某个以前某个功能是否触发过引导
    /// </summary>
    public bool IsTriggered(Protocols.NoviceSystem sys)
    {
        // A system counts as triggered once any group has finished, that is, once its last group
        // id is above 0.
        return GetLastGroupId(sys) > 0;
    }

    /// <summary>
    /// 判断某个引导组他之前是否已经触发过
    /// </summary>
    public bool CanGuide(Protocols.NoviceSystem sys, int groupId)
    {
        NoviceNetData data = GetData(sys);
        if (null == data)
            return true;
        // Groups in the never-repeat list cannot be shown again.
        return !data.NeverRepeatGroups.Contains(groupId);
    }

    /// <summary>
    /// 在引导组比较大小的时候，判断一个某个组是不是以前完成过引导
    /// </summary>
    public bool CanSyncGroup(Protocols.NoviceSystem sys, int groupId)
    {
        // True when nothing has finished yet. Otherwise the order comes from NoviceGroupDB when it
        // is loaded, else from plain numbers: with last group 1003, group 1005 syncs and 1001 does
        // not.
        int lastGroup = GetLastGroupId(sys);
        if (0 == lastGroup)
            return true;

        NoviceGroupDB dn = DatabaseMgr.GetGameDB<NoviceGroupDB>(false);
        if (null != dn)
            return dn.IsGreater(groupId, lastGroup);
        else
            return groupId > lastGroup;
    }

    public void Serialize(Protocols.GuideInfoRsp rsp)
    {
        // Created even when rsp is null, so the helper exists after the first call.
        if (null == pingpongState)
        {
            pingpongState = new NovicePingpongState(this);
        }

		if (rsp == null)
		{
			return;
		}

        // The response's dictionary becomes the map; systems not in the response are dropped.
        curSysProgress = rsp.states;
    }

    public void UpdateProcess(Protocols.UpdateGuideProcessRsp rsp)
    {
        Protocols.UpdateGuideProcessReq req = rsp.req;
        // The system comes from the request echoed back inside the response.
        NoviceNetData data = GetData(req.type);

        if (null == data)
        {
            data = new NoviceNetData();
            curSysProgress[req.type] = data;
        }

        // Overwrites rather than merges, so LastFinishGroup takes the request's guideId even when
        // it is lower.
        data.IsComplete = req.IsComplete;
        data.LastFinishGroup = req.guideId;
    }
}

/// <summary>
/// 游戏内使用的功能状态标记
/// 功能模块中过于频繁使用他们做判断会导致某些操作计算量过大
/// </summary>
public class NovicePingpongState : AspectBase
{
    private NoviceNetDatas netDatas;
    private NoviceSystemDB sysDB;
    private NoviceGroupDB groupDB;

    /// <summary>
    /// 构建系统相关信息
    /// </summary>
    public NovicePingpongState(NoviceNetDatas datas)
    {
        netDatas = datas;
    }

    public bool MakeSystem
    {
        // Combined flag for the three making-related systems.
        get { return Manufacture || Coloration || Evolution; }
        set { NotifyProperty("MakeSystem", value); }
    }

    public bool Manufacture
    {
        get { return NeedPingpong(Protocols.NoviceSystem.Manufacture); }
        set { NotifyProperty("Manufacture", value); }
    }

    public bool Coloration
    {
        get { return NeedPingpong(Protocols.NoviceSystem.Coloration); }
        set { NotifyProperty("Coloration", value); }
    }

    public bool Evolution
    {
        get { return NeedPingpong(Protocols.NoviceSystem.Evolution); }
        set { NotifyProperty("Evolution", value); }
    }

    public bool Match
    {
        get { return NeedPingpong(Protocols.NoviceSystem.Match); }
        set { NotifyProperty("Match", value); }
    }

    public bool ScenarioPrincess
    {
        get { return NeedPingpong(Protocols.NoviceSystem.ScenarioPrincess); }
        set { NotifyProperty("ScenarioPrincess", value); }
    }

    /// <summary>
    /// 通知需要做乒乓
    /// </summary>
    public void Novity()
    {
        // Each flag is read and written back so that its setter raises NotifyProperty with the
        // current value; getters recompute from the progress data on every read.
        bool bmf = Manufacture;
        Manufacture = bmf;

        bool bcl = Coloration;
        Coloration = bcl;

        bool bev = Evolution;
        Evolution = bev;

        // Uses the values just read instead of reading the three getters again.
        MakeSystem = bmf || bcl || bev;

        // 强通知，需要数据刷新
        Match = Match;

        ScenarioPrincess = ScenarioPrincess;
    }

    /// <summary>
    /// 判断某个新手引导系统状态需要做报警
    /// </summary>
    private bool NeedPingpong(Protocols.NoviceSystem sys)
    {
        // 功能模块关闭
        if (!LockCfg.OpenNovice)
            return false;

        // 尚未初始化
        if (null == netDatas)
            return false;

        // The complete check below runs before either database is touched.
        Protocols.NoviceNetData data = netDatas.GetData(sys);

        // 已经做完了
        if (data.IsComplete)
            return false;

        // Both databases are fetched on first use and kept for later calls.
        if (null == sysDB)
            sysDB = DatabaseMgr.GetGameDB<NoviceSystemDB>(false);

        if (null == groupDB)
            groupDB = DatabaseMgr.GetGameDB<NoviceGroupDB>(false);

        // A system with no finished group must also pass NoviceMgr's trigger check before it can
        // be flagged.
        NoviceSystemInfo info = sysDB.GetSystemInfo(sys);

        // 触发过至少一个引导组
        if (data.LastFinishGroup <= 0 && !NoviceMgr.Instance.CanTriggerSystem(info))
            return false;

        // 没有起始任务，一开始就闪烁
        if (info.StartScaleGroup == 0)
            return true;

        // Example: with StartScaleGroup 2001, a last finished group of 2001, or one ordered after
        // it, gives true; one ordered before it gives false.
        return data.LastFinishGroup == info.StartScaleGroup
            || groupDB.IsGreater(data.LastFinishGroup, info.StartScaleGroup);
    }
}
