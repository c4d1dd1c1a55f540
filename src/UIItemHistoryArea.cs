/*
 * Shows one date area's name in a list cell and reports its area id to a callback when clicked. A
 * cell whose id has no area info destroys its own game object instead of showing.
 */
using UnityEngine;
using System;

public class UIItemHistoryArea : MonoBehaviour
{
    [SerializeField]
    private UILabel areaNameLabel;

    private Action<int> onClick;
    private int areaId;

    public void ShowItem(int areaId, Action<int> clickHandler)
    {
        this.areaId = areaId;
        onClick = clickHandler;
        DateAreaInfo info = DateAreaDB.Instance.GetAreaInfo(areaId);
        if (info != null)
        {
            areaNameLabel.text = info.DateAreaName;
            gameObject.SetActive(true);
        }
        else
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public void OnClickArea()
    {
        if (onClick != null)
        {
            onClick(areaId);
        }
    }
}
