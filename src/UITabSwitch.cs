using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of tabs of which one is selected. Tabs empty takes the UITabItems below this object.
/// </summary>
public class UITabSwitch : MonoBehaviour
{
    public List<UITabItem> Tabs = new List<UITabItem>();

    public void Select(UITabItem tab)
    {
        if (Tabs.Count == 0)
        {
            Tabs.AddRange(GetComponentsInChildren<UITabItem>(true));
        }
        foreach (UITabItem item in Tabs)
        {
            if (null != item)
            {
                item.SetSelected(item == tab);
            }
        }
    }
}

/// <summary>
/// One tab: SelectedGo shows while it is selected, NormalGo otherwise.
/// </summary>
public class UITabItem : MonoBehaviour
{
    public GameObject SelectedGo;
    public GameObject NormalGo;

    public void SetSelected(bool isSelected)
    {
        if (null != SelectedGo)
        {
            SelectedGo.SetActive(isSelected);
        }
        if (null != NormalGo)
        {
            NormalGo.SetActive(!isSelected);
        }
    }
}
