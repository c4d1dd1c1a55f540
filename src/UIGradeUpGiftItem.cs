using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The gift of one player level: its rewards and a draw button, locked (a click only tips) until the
/// level is reached.
/// </summary>
public class UIGradeUpGiftItem : MonoBehaviour
{
    public UILabel GradeLabel;
    public UI_GameItem[] RewardItems;
    public GameObject LockMark;
    private GradeUpRewardItem m_Data;

    public void InitItem(GradeUpRewardItem data)
    {
        m_Data = data;
        GradeLabel.text = data.Grade.ToString();
        for (int i = 0; i < RewardItems.Length; ++i)
        {
            bool show = i < data.GradeRewardItems.Count;
            RewardItems[i].gameObject.SetActive(show);
            if (show)
            {
                UIMemberActAward.ShowReward(RewardItems[i], data.GradeRewardItems[i]);
            }
        }
        LockMark.SetActive(!data.CanDraw);
        gameObject.SetActive(true);
    }

    public void OnClickDraw()
    {
        if (m_Data != null)
        {
            Messenger<MsgActivity>.Broadcast<int>(MsgActivity.GradeUpDraw, m_Data.Grade);
        }
    }
}
