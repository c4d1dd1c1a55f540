/*
 * One row of the detail list. Show writes the name, the description, "progress/target" text and
 * the slider fill, passes the data and state to its AchieveAward, and hides the selection mask.
 * OnAwardClick reports the row to its owner and then sends the claim request that
 * AchievementController.OnGetReward answers.
 */
using System;
using UnityEngine;
using Protocols;

public class AchievementItem : MonoBehaviour
{
    public UILabel Name;
    public UILabel Describe;
    public UISlider Slider;
    public UILabel Count;
    public AchieveAward Award;
    public GameObject SelectedMask;

    Action<AchievementItem> onClick;
    int achiId;

    public int AchiId
    {
        get { return achiId; }
    }

    public void Show(AchievementData data, AchievementInfo info, Action<AchievementItem> onClick)
    {
        achiId = data.Id;
        this.onClick = onClick;

        if (Name)
        {
            Name.text = data.Name;
        }

        if (Describe)
        {
            Describe.text = data.Describe;
        }

        if (Count)
        {
            Count.text = string.Format("{0}/{1}", info.Progress, data.ReachCount);
        }

        if (Slider)
        {
            // The fill is progress over target as a float. For example, 3 of 10 gives 0.3, and
            // progress beyond the target gives a value above 1.
            Slider.value = info.Progress / (float)data.ReachCount;
        }

        if (Award != null)
        {
            Award.Show(data, info.State);
        }

        if (SelectedMask)
        {
            SelectedMask.SetActive(false);
        }

        gameObject.SetActive(true);
    }

    public void UpdateAwardState(AchieveState state)
    {
        if (Award)
        {
            Award.UpdateState(state);
        }
    }

    public void OnAwardClick()
    {
        if (onClick != null)
        {
            onClick(this);
        }

        // The request is sent whether or not a callback is set. The row's state changes only
        // later, when the response handler updates it.
        GetAchievementRewardReq req = new GetAchievementRewardReq();
        req.AchievementId = achiId;
        NetworkLogic.SendProto(req, true);
    }

    internal void ShowSelectedMask()
    {
        if (SelectedMask)
        {
            SelectedMask.SetActive(true);
        }
    }
}
