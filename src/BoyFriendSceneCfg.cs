/*
 * Scene component holding the camera's default and personal-view positions and the lists of stand
 * spots and screens. GetStandData and GetScreenData return the first entry with the given id, or
 * null when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where the boyfriends stand in the boyfriend scene and where the camera goes.
/// </summary>
public class BoyFriendSceneCfg : MonoBehaviour
{
    public Vector3 CameraDefaultPos;
    public Vector3 PersionalModelPos;
    public Vector3 PersionalCameraPos;
    public List<BoyFriendStandData> StandDatas = new List<BoyFriendStandData>();
    public List<BoyFriendScreenData> ScreenDatas = new List<BoyFriendScreenData>();

    public BoyFriendStandData GetStandData(int standId)
    {
        // With a duplicate id in StandDatas, the earlier entry is the one returned.
        return StandDatas.Find(m => m.Id == standId);
    }

    public BoyFriendScreenData GetScreenData(int screenId)
    {
        return ScreenDatas.Find(m => m.Id == screenId);
    }
}

[Serializable]
public class BoyFriendStandData
{
    public int Id;
    public Vector3 Position;
}

[Serializable]
public class BoyFriendScreenData
{
    public int Id;
    public Vector3 CenterPosition;
}
