/*
 * Keeps one FullServerActDataComb per static row of the activity, built once from FullServerActDB
 * the first time a message names an activity id. Serialize routes an info response to mark drawn
 * reach types HasDraw, and a can-draw notification to mark a row as reached. Reach-info replies
 * then update target and current counts, which also shift previous counts for the progress
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;

using Protocols;

public class FullServerActDataSrc : IActivityDetailDataInfo
{
    public List<FullServerActDataComb> Datas = new List<FullServerActDataComb>();

	private int activityId;

	public int GetActivityId()
	{
		return activityId;
	}

    public bool GetState()
    {
        // True when any row can be drawn.
        for (int i = Datas.Count - 1; i >= 0; --i)
        {
            if (Datas[i].DrawState == EDrawState.Enable)
            {
                return true;
            }
        }
        return false;
    }

    public void Serialize(ProtoBody proto)
    {
        var drawnTypes = proto as ActivityFullServerInfoRsp;
        if (drawnTypes != null)
        {
            UpdateDrawnType(drawnTypes);
            return;
        }
        var canDraw = proto as ActivityFullServerAwardCanDrawNtf;
        if (canDraw != null)
        {
            UpdateCanDrawType(canDraw);
        }
    }

    public void UpdateDrawnType(ActivityFullServerInfoRsp rsp)
    {
        Init(rsp.activityid);
        FullServerActDataComb data;
        foreach (var type in rsp.setReachTypes)
        {
            data = GetData(type);
            if (data == null)
            {
                continue;
            }
            data.DrawState = EDrawState.HasDraw;
        }
    }

    public void UpdateCanDrawType(ActivityFullServerAwardCanDrawNtf ntf)
    {
        Init(ntf.activityid);
        var data = GetData(ntf.reachType);
        if (data == null)
        {
            return;
        }
        data.TargetCount = ntf.targetCount;
        // Setting CurCount to the target after TargetCount moves a Disable row to Enable.
        data.CurCount = ntf.targetCount;
    }

    public void UpdateReachInfo(ActivityFullServerReachInfoRsp rsp, bool isFirstData)
    {
        // Replies are ignored until Init has set the id from an earlier info response or
        // notification.
        if (rsp.activityid != activityId)
        {
            return;
        }
        FullReachStateInfo info = null;
        FullServerActDataComb curData = null;
        for (int i = rsp.lstInfos.Count - 1; i >= 0; --i)
        {
            info = rsp.lstInfos[i];
            curData = GetData(info.reachType);
            if (curData == null)
            {
                continue;
            }
            // TargetCount is set before CurCount because CurCount caps at the target and compares
            // against it.
            curData.TargetCount = info.targetCount;
            curData.CurCount = info.currentCount;
            if (isFirstData)
            {
                curData.PrevCount = info.currentCount;
            }
        }
    }

    private void Init(int actId)
    {
        // Any id above 0 locks the source to its first activity, so later messages with other ids
        // reuse the same rows.
        if (activityId > 0)
        {
            return;
        }
        activityId = actId;
		var db = DatabaseMgr.GetGameDB<FullServerActDB>(false);
        if (null == db)
        {
            Logger.LogError("Can't load FullServerActDB.");
            return;
        }
        List<FullServerActData> datas = db.GetDatas(activityId);
        FullServerActData staticData;
        for (int i = 0; i < datas.Count; ++i)
        {
            staticData = datas[i];
            Datas.Add(new FullServerActDataComb
                {
                    StaticData = staticData
                });
        }
    }

    private FullServerActDataComb GetData(EFSReachType type)
    {
        FullServerActDataComb data = null;
        for (int i = Datas.Count - 1; i >= 0; --i)
        {
            data = Datas[i];
            if (data.ReachType == type)
            {
                return data;
            }
        }
        // A reach type missing from the static data logs a warning, and callers skip it.
        Logger.LogWarning("Can't find FullServerActDataComb for {0}", type);
        return null;
    }
}
