/*
 * Maps an ActivityType to a prefab resource name through the serialized protos array. Create loads
 * that ActivityItem prefab and UnloadRes releases the same asset. An unknown type logs an error,
 * so Create returns null and UnloadRes does nothing.
 */
using UnityEngine;
using System;
using Protocols;

public class ActivityProtoTypeFactory : MonoBehaviour
{
    [SerializeField]
    private ActivityProtoData[] protos = new ActivityProtoData[0];

    public ActivityItem Create(ActivityType type)
    {
        // Array.Find returns the first entry with a matching type, so a later entry for the same
        // type is never used.
        var deta = Array.Find(protos, (i) => i.Type == type);
        if (deta == null)
        {
            Logger.LogError(string.Format("[ActivityFactory]Cannot find type {0} in ActivityProtoData ", type));
            return null;
        }
        var activityItem = ResourceMgr.LoadAsset<ActivityItem>(AssetManage.AssetType.Prefab, deta.resName);
        return activityItem;
    }

    public void UnloadRes(ActivityType type)
    {
        var deta = Array.Find(protos, (i) => i.Type == type);
        if (deta == null)
        {
            Logger.LogError(string.Format("[ActivityFactory]Cannot find type {0} in ActivityProtoData ", type));
            return;
        }
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, deta.resName);
    }
}
