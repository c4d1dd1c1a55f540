/*
 * Shows, one at a time, each friend the player has just overtaken, walking from the last entry of
 * the list back to the first. ShowFriendRankUp stores the list and callback, builds the player's
 * own entry from the main actor's name and the new score, and starts PlayAnimation. The screen
 * collider is off while each animation plays and is turned back on by OnAnimEnd. Each
 * OnScreenClick steps to the previous entry; after the first entry it runs the callback and hides
 * the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using System;

/// <summary>
/// 好友排行刷新的时候显示 排名提升
/// </summary>
public class FriendRankUp : MonoBehaviour
{
    /// <summary>
    /// 玩家自己
    /// </summary>
    public FriendSingleItem Me;

    /// <summary>
    /// 被超越的好友
    /// </summary>
    public FriendSingleItem Friend;

    /// <summary>
    /// Animation
    /// </summary>
    public GameObject Anim;

    /// <summary>
    /// screen collider obj
    /// </summary>
    public BoxCollider ScreenColi;

    /// <summary>
    /// 从最高的开始显示的 下标
    /// </summary>
    private int showIndex;

    /// <summary>
    /// 超越的玩家
    /// </summary>
    private List<FriendRankInfo> surpassList;

    private Action onFinish;

    //自己的信息
    private FriendRankInfo myInfo;

    /// <summary>
    /// show friend rank up
    /// </summary>
    /// <param name="newPoint"></param>
    /// <param name="upFriends"></param>
    /// <param name="onFinish"></param>
    public void ShowFriendRankUp(int newPoint,
        List<FriendRankInfo> upFriends,
        Action onFinish)
    {
        this.onFinish = onFinish;
        surpassList = upFriends;
        // Starts at the last entry, so with 3 friends the entries are shown at indexes 2, 1 and
        // then 0.
        showIndex = surpassList.Count - 1;
        myInfo = new FriendRankInfo();

        myInfo.name = GameMainController.Instance.MainActorAttr.Name;
        myInfo.score = newPoint;

        if (Anim)
        {
            Anim.SetActive(false);
        }

        // With an empty list nothing is shown and onFinish is never called, so the caller gets no
        // completion callback.
        if (surpassList.Count != 0)
        {
            gameObject.SetActive(true);
            PlayAnimation();
        }
    }

    private void PlayAnimation()
    {
        if (Me && myInfo != null)
        {
            // The player takes the overtaken friend's current rank before that friend's rank is
            // pushed down below.
            myInfo.rank = surpassList[showIndex].rank;
            
            Me.Show(myInfo);
        }
        if (ScreenColi)
        {
            ScreenColi.enabled = false;
        }
        if (Friend)
        {
            //因为自己占了一个名次
            ++surpassList[showIndex].rank;
            Friend.Show(surpassList[showIndex]);
        }
        if (Anim)
        {
            Anim.SetActive(true);
        }
    }

    public void OnScreenClick()
    {
        if (Anim)
        {
            Anim.SetActive(false);
        }
        // Moving below index 0 ends the sequence instead of playing again.
        --showIndex;
        if (showIndex >= 0)
        {
            PlayAnimation();
        }
        else
        {
            if (onFinish != null)
            {
                onFinish();
            }
            gameObject.SetActive(false);
        }
    }

    public void OnAnimEnd()
    {
        // Clicks only advance once this has run, because PlayAnimation disables the collider.
        if (ScreenColi)
        {
            ScreenColi.enabled = true;
        }
    }
}
