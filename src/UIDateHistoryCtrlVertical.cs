/*
 * Lists the date areas the player has unlocked as a scrolling grid. Clicking an entry opens
 * scenario selection for that area id, and Back returns to the date map.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDateHistoryCtrlVertical : MonoBehaviour
{
    [SerializeField]
    BoyFriendCtrlVertical logicCtrl;
    [SerializeField]
    UIGrid layoutGrid;
    [SerializeField]
    UIScrollView scrollView;
    [SerializeField]
    UIItemHistoryArea areaPrefab;
    GridShowInfo<UIItemHistoryArea, int> gridInfo;

    void _InitField()
    {
        if (null == gridInfo)
        {
            gridInfo = new GridShowInfo<UIItemHistoryArea, int>(areaPrefab, layoutGrid, scrollView);
            // The handler is added inside the null check, so it is subscribed once even though
            // every ShowView calls _InitField.
            gridInfo.InitCallback += delegate(UIItemHistoryArea ctrl, int areaId)
            {
                ctrl.ShowItem(areaId, _OnClickArea);
            };
        }
    }

    public void ShowView()
    {
        _InitField();

        List<int> names = logicCtrl.NetDB.GetUnlockedDateAreas();
        UI_CommonLogic.ShowScrollGrid(gridInfo, names);

        gameObject.SetActive(true);
    }

    public void OnClickBack()
    {
        logicCtrl.ShowDateMapView();
    }

    void _OnClickArea(int areaId)
    {
        logicCtrl.ShowScenarioSelectView(areaId);
    }
}
