/*
 * Switches between two rank-up panels, one for the player's own rank and one for overtaken
 * friends, hiding the other panel before forwarding the call and its completion callback.
 * OnDestroy unloads the RankUp prefab asset.
 */
using UnityEngine;

using Protocols;

using System;

using System.Collections.Generic;


/// <summary>
/// 提升界面
/// </summary>
public class RankUpController : MonoBehaviour
{
    //自己的提升
    public SelfRankUp SelfRankUI;
    //好友的提升
    public FriendRankUp FriendRankUI;

    //null 表示打开新界面 回调旧界面回复调用
    public void ShowSelfRankUp(int rank, int percent, int showMax, Action onFinish)
    {
        if (FriendRankUI)
        {
            FriendRankUI.gameObject.SetActive(false);
        }
        if (SelfRankUI)
        {
            // SelfRankUp chooses between a plain rank and a percentage by comparing rank with
            // showMax.
            SelfRankUI.Show(rank, percent, showMax, onFinish);
        }
    }

    //好友提升
    public void ShowFriendRankUp(int newPoint,
        List<FriendRankInfo> friends, Action onFinish)
    {
        if (SelfRankUI)
        {
            SelfRankUI.gameObject.SetActive(false);
        }
        if (FriendRankUI)
        {
            FriendRankUI.ShowFriendRankUp(newPoint, friends, onFinish);
        }
    }

    private void OnDestroy()
    {
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, "RankUp");
    }
}
