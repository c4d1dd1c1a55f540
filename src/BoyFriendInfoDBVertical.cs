/*
 * Holds the boyfriend list loaded from the BoyFriendDB game database and looks entries up by id.
 * Instance loads the database on first use and keeps it. GetBoyFriendMotionCfg goes through
 * GetBoyFriendData, so an unknown id logs one error and yields a null motion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boyfriends as the vertical screens show them (prefab BoyFriendDB): names, portrait, the
/// clothes the model wears, camera and bubble offsets and the idle motions.
/// </summary>
public class BoyFriendInfoDBVertical : AutoImportDatabase
{
    static BoyFriendInfoDBVertical instance;

    public static BoyFriendInfoDBVertical Instance
    {
        get
        {
            if (instance == null)
            {
                instance = DatabaseMgr.GetGameDB<BoyFriendInfoDBVertical>(GameDB.BoyFriendDB, true);
            }
            return instance;
        }
    }

    [DbField(DbFieldType.List)]
    public List<BoyFriendData> BoyFriendDatas = new List<BoyFriendData>();

    public BoyFriendData GetBoyFriendData(int boyfriendId)
    {
        // Find returns the first entry with this id, so a duplicate id hides later entries. A miss
        // returns null after the error is logged.
        BoyFriendData data = BoyFriendDatas.Find(m => m.Id == boyfriendId);
        if (data == null)
        {
            Logger.LogError("Can't find BoyFriendData by Id=" + boyfriendId);
        }
        return data;
    }

    public BoyFriendMotion GetBoyFriendMotionCfg(int boyfriendId)
    {
        BoyFriendData data = GetBoyFriendData(boyfriendId);
        return data != null ? data.Motion : null;
    }
}

[Serializable]
public class BoyFriendData
{
    public int Id;
    public string Name;
    public string Country;
    public string Intro;
    public string Portrait;
    public string[] Equips = new string[0];
    public Vector3 FullCameraPos;
    public Vector3 TipsBubbleOffset;
    public BoyFriendMotion Motion = new BoyFriendMotion();
}
