/*
 * Runs one backpack grid cell: InitItemInfo stores the item and its controller, sets the count
 * label and draws the item through the base Show. A press held for m_WaitTime clears the item's
 * new flag and asks the controller to open its detail view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UI_BackpackItem : UI_ItemShow 
{
    [SerializeField]
    private UILabel ItemTimes;

    private ItemData itdata;

    private BackPackController m_BackPackCtrl;

    public void InitItemInfo(ItemData itemData, BackPackController mBackControl)
    {
        m_BackPackCtrl = mBackControl;
        itdata = itemData;
        // Must follow the assignment above, because refurshCountLabel reads the itdata field
        // rather than its parameter.
        refurshCountLabel(itdata);
        Show(itemData);
    }
    

    private void refurshCountLabel(ItemData itemData)
    {
        // Counts above 999 show as "999+"; 999 itself is shown as a number.
        if (itdata.OnlineCount > 999)
        {
            ItemTimes.text = "999+";
        }
        else
        {
            ItemTimes.text = string.Empty + itdata.OnlineCount;
        }
    }

    override protected IEnumerator PressTimekeeping()
    {
        yield return new WaitForSeconds(m_WaitTime);
        itdata.isNewItem = false;
        if(m_BackPackCtrl != null)
        {
            m_BackPackCtrl.ShowItemDetail(itdata);
        }
        else
        {
            Logger.LogError("m_LogicCtrl is null in UI_ItemShow.");
        }

    }
}
