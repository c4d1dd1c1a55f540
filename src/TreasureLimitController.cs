/*
 * Shows the panel of limited rewards for one wish type as a scrolling table of stage rows built
 * from TreasureLimitDB data. Show fills the table and opens the panel with a tween, and Close
 * hides it with a tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureLimitController : MonoBehaviour
{
    /// <summary>
    /// 当前限定ID
    /// </summary>
    private int currWishType;
    /// <summary>
    /// 当前限定列表
    /// </summary>
    private TreasureLimitStageShow[] currStageShows;
    
    /// <summary>
    /// 限定数据
    /// </summary>
    [SerializeField]
    private TreasureLimitStageShow stagePrefab;
    [SerializeField]
    private UITable stageTable;
    [SerializeField]
    private UIScrollView scrollview;
    private List<TreasureLimitStageShow> temporyItems = new List<TreasureLimitStageShow>();
    private TableShowInfo<TreasureLimitStageShow, TreasureLimitData> StageInfo;



    // Use this for initialization
    void Start()
    {
        currWishType = -1;
    }

    public void Show(int wishType)
    {
        currWishType = wishType;
        List<TreasureLimitData> limitData = TreasureLimitDB.Instance.GetLimitDataByWishType(wishType);
        // The table helper and its reusable item pool are built only on the first Show. A null
        // lookup leaves the previous rows in place.
        if (StageInfo == null)
        {
            StageInfo = new TableShowInfo<TreasureLimitStageShow, TreasureLimitData>(stagePrefab, stageTable, temporyItems);
            StageInfo.InitCallback = (TreasureLimitStageShow ctrl, TreasureLimitData data) =>
            {
                ctrl.Show(data);
                ctrl.gameObject.SetActive(true);
            };
        }
        if (limitData != null)
        {
            UI_CommonLogic.ShowScrollTable(StageInfo,limitData);
        }
        // Layout waits until the show tween finishes. The view is then clamped, the rows are
        // repositioned, and the panel springs to the constrained offset with strength 8 times the
        // vertical scrollbar value, so a value of 0.5 gives 4.
        TweenControlTips.ShowTweenControl(gameObject, () =>
        {
            scrollview.RestrictWithinBounds(true);
            stageTable.Reposition();
            Vector3 co = NGUIUtils.PreCalculateConstrainOffset(scrollview, Vector3.zero);
            SpringPanel.Begin(scrollview.gameObject, co, 8f * scrollview.verticalScrollBar.value);
        });
    }

    public void Close()
    {
        TweenControlTips.HideTweenControl(gameObject);    
    }
}
