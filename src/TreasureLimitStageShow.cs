/*
 * Shows one stage row of limited rewards: the stage name and a grid of item icons, with one
 * TreasureLimitItemShow per item id. The grid helper is created on the first Show and reused
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureLimitStageShow : MonoBehaviour
{
    /// <summary>
    /// 显示图标
    /// </summary>
    [SerializeField]
    private TreasureLimitItemShow itemPrefab;
    [SerializeField]
    private UIGrid itemGrid;
    private List<TreasureLimitItemShow> temporyItems = new List<TreasureLimitItemShow>();
    private GridShowInfo<TreasureLimitItemShow, int> StageInfo;

    [SerializeField]
    private UILabel stageName;

    public void Show(TreasureLimitData limitData)
    {
        if (StageInfo == null)
        {
            StageInfo = new GridShowInfo<TreasureLimitItemShow,int>(itemPrefab,itemGrid,temporyItems);
            StageInfo.InitCallback = (TreasureLimitItemShow ctrl, int data) =>
            {
                ctrl.Show(data);
                ctrl.gameObject.SetActive(true);
            };
        }
        if (limitData != null)
        {
            stageName.text = limitData.StageName;
            UI_CommonLogic.ShowScrollGrid(StageInfo, limitData.ItemIds);
        }
        // Layout runs even when limitData is null, and it is repeated once through a 0.1 s timer.
        itemGrid.Reposition();
        Timer.RegSchedule(0.1f, () => itemGrid.Reposition(), false);
    }
}
