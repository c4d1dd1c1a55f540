/*
 * Lists one area's date scenarios for the current boyfriend, with scenarios that
 * CheckScenarioTrigger reports open sorted first. Clicking a scenario hides the configured UI
 * objects and plays its script through the scenario controller. When a part finishes, the event
 * block appears. Clicking the block hides the scenario, restores the UI and asks logicCtrl to
 * reopen this view for the same area.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

public class UIScenarioSelectCtrlVertical : MonoBehaviour
{
    [SerializeField]
    private UILabel areaNameLabel;
    [SerializeField]
    private BoyFriendCtrlVertical logicCtrl;
    [SerializeField]
    private UIGrid layoutGrid;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private GameObject eventBlock;
    [SerializeField]
    private GameObject[] hideInScenario;
    [SerializeField]
    private UIItemDateScenario itemPrefab;
    private GridShowInfo<UIItemDateScenario, DateScenarioData> gridInfo;

    private BoyFriendScenarioCtrl scenarioCtrl;
    private int curAreaId;

    private void _InitField()
    {
        if (gridInfo == null)
        {
            gridInfo = new GridShowInfo<UIItemDateScenario, DateScenarioData>(itemPrefab, layoutGrid, scrollView);
            gridInfo.InitCallback = (ctrl, data) => {
                ctrl.ShowItem(data, logicCtrl.CurNetData.CheckScenarioTrigger(data.ScenarioId), _OnClickScenario);
            };
        }
        // Reassigned on every call, not just once, so it always follows logicCtrl.ScenarioCtrl.
        scenarioCtrl = logicCtrl.ScenarioCtrl;
    }

    public void ShowView(int areaId)
    {
        _InitField();
        curAreaId = areaId;
        eventBlock.SetActive(false);
        List<DateScenarioData> dataList = DateScenarioDB.Instance.GetScenarioDatas(areaId, logicCtrl.CurNetData.Id);
        dataList.Sort(_SortSenarioData);
        UI_CommonLogic.ShowScrollGrid(gridInfo, dataList);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Open scenarios sort before closed ones, and each group sorts by ascending ScenarioId. For
    /// example, open 7, closed 2 and open 3 sort as 3, 7, 2.
    /// </summary>
    private int _SortSenarioData(DateScenarioData data1, DateScenarioData data2)
    {
        bool isOpen1 = logicCtrl.CurNetData.CheckScenarioTrigger(data1.ScenarioId);
        bool isOpen2 = logicCtrl.CurNetData.CheckScenarioTrigger(data2.ScenarioId);
        if (isOpen1 == isOpen2)
        {
            return data1.ScenarioId - data2.ScenarioId;
        }
        else
        {
            return isOpen1 ? -1 : 1;
        }
    }

    private void _HideUI(bool isHide)
    {
        if (hideInScenario != null)
        {
            foreach (var item in hideInScenario)
            {
                item.SetActive(!isHide);
            }
        }
    }

    public void OnClickBack()
    {
        logicCtrl.ShowHistoryView();
    }

    private void _OnClickScenario(int scenarioId)
    {
        _HideUI(true);
        string fileName = ScenarioUtils.GetScenarioCsvPath(EScenarioType.BoyFriendDate, false, scenarioId);
        // Starts at part 0; the start callback turns off the model camera.
        scenarioCtrl.StartScenarioPlay(fileName, () =>
        {
            BackgroundManager.EnableModelCamera = false;
        }, 0);
        // The part handler ignores the part id and only shows the event block, which then waits
        // for OnClickBlock.
        scenarioCtrl.SetHandler((partId) =>
        {
            eventBlock.SetActive(true);
            return false;
        }, null);
    }

    public void OnClickBlock()
    {
        scenarioCtrl.HideScenario();
        _HideUI(false);
        logicCtrl.ShowScenarioSelectView(curAreaId);
    }
}
