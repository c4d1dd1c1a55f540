/*
 * Lists the current boyfriend's favor stages in a grid. Each item gets the boyfriend's current
 * stage along with the item's own stage and ability. The net data is kept in a field because the
 * grid callback reads it while items are filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINoteAbilityCtrlVertical : MonoBehaviour
{
    [SerializeField]
    private UIGrid layoutGrid;
    [SerializeField]
    private UI_AbilityItem abilityPrefab;

    private BoyFriendNetData curNetData;
    private GridShowInfo<UI_AbilityItem, FavorStageInfo> gridInfo;

    private void _InitAbility()
    {
        // Built lazily on the first call; later calls reuse the same grid and callback.
        if (gridInfo == null)
        {
            gridInfo = new GridShowInfo<UI_AbilityItem, FavorStageInfo>(abilityPrefab, layoutGrid);
            gridInfo.InitCallback = _SetItemState;
        }
    }

    private void _SetItemState(UI_AbilityItem ctrl, FavorStageInfo data)
    {
        if (!GlobalFunc.CheckField("UINoteAbilityCtrlVertical._SetItemState", ctrl, data))
        {
            return;
        }
        ctrl.InitAbilityItem(curNetData.CurFavorStage, data.FavorStage, data.Ability);
    }

    public void ShowAbilities(BoyFriendNetData netData)
    {
        curNetData = netData;
        // If a database or the net data is missing, nothing is filled and the panel's active state
        // is left unchanged.
        if (GlobalFunc.CheckField("UINoteAbilityCtrlVertical.ShowArchives", FavorStageInfoDB.Instance, FavorStageDB.Instance, curNetData))
        {
            List<FavorStageInfo> favorStages = FavorStageInfoDB.Instance.GetFavorStageInfos(netData.Id);
            _InitAbility();
            UI_CommonLogic.ShowScrollGrid(gridInfo, favorStages);
            gameObject.SetActive(true);
        }
    }
}
