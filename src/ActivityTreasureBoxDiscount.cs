/*
 * Shows the treasure box discount activity with its time range. Opening it tells the server the
 * activity was entered, and clicking the box switches to the treasure box scene and sends a click
 * statistic.
 */
using UnityEngine;
using System;
using Protocols;

/// <summary>
/// 活动 宝箱折扣
/// </summary>
public class ActivityTreasureBoxDiscount : ActivityItem
{
    /// <summary>
    ///活动时间
    /// </summary>
    [SerializeField]
    private UILabel timeLab;

    private string stringDruation { get { return GameConstDB.Instance.GetConstByKey("ActionDruationTimeDes"); } }

    protected override void Show()
    {
        //开启界面
        TweenControlTips.ShowTweenControl(gameObject);
        //1.发送进入该活动后就修改状态的协议
        ActivityClickTreasureBoxDiscountReq req = new ActivityClickTreasureBoxDiscountReq();
        // The request carries this activity's id and is sent each time the panel is shown.
        req.id = activityId;
        NetworkLogic.SendProto(req, false);
    }

    protected override void InitItem()
    {
        if (localData != null)
        {
            DateTime startTime = localData.StartDateTime;
            DateTime endTime = localData.EndDateTime;
            // Hours and minutes are passed as plain integers to the template from the constants
            // table.
            timeLab.text = string.Format(stringDruation, startTime.Month, startTime.Day,
                startTime.Hour, startTime.Minute,
                endTime.Month, endTime.Day,
                endTime.Hour, endTime.Minute);

           
        }
    }
    //点击隐藏
    public void OnHideClick()
    {
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }
    //点击箱子
    public void OnClickTreasureBox()
    {
        SceneManager.Instance.ShowScene(GameScene.TreasureBox);
        AllStatisticsReq req = new AllStatisticsReq();
        req.request = AllStatistics.ClickTreasureBox;
        NetworkLogic.SendProto(req, false);
    }
}
