/*
 * Shows which materials come back after a failed, big-success or super-success evolution. Show
 * stores the close callback, hides every icon and plays the tween. It then fills the icons for a
 * result-specific range of material indexes, sets the localized description and toggles the object
 * for each result. OnClose hides the tween and runs the stored callback.
 */
using System;
using Protocols;
using UnityEngine;

public class EvolutionReturnShow : MonoBehaviour
{
    public UISprite[] UiIcons;
    public UILabel Des;
    public UIGrid ItemGrid;
    public GameObject FailedGo;
    public GameObject bigSuccessGo;
    public GameObject superSuccessGo;
    public TweenControlTips tweenGo;
    Action onFinish;

    public void Show(EEvolveResult result, EvolutionData data,  Action end)
    {
        onFinish = end;
        HidAllItem();
        tweenGo.ShowTweenControl();
        // A plain success stops here, with all icons hidden and the description left unchanged.
        if (result == EEvolveResult.success)
        {
            return;
        }
        switch (result)
        {
            // failed shows material index 2 only, bigSuccess shows indexes 0 and 1, and
            // superSuccess shows 0 to 2.
            case EEvolveResult.failed:
                ItemShow(data, 2, 3);
                break;
            case EEvolveResult.bigSuccess:
                ItemShow(data, 0, 2);
                break;
            case EEvolveResult.superSuccess:
                ItemShow(data, 0, 3);
                break;
        }

        if (ItemGrid)
        {
            ItemGrid.Reposition();
        }

        // The key is built from the enum name, e.g. "EEvolveResultfailed".
        string key = "EEvolveResult" + result.ToString();
        Des.SetText(GameConstDB.Instance.GetConstByKey(key));

        if (FailedGo)
        {
            FailedGo.SetActive(result == EEvolveResult.failed);
        }

        if (bigSuccessGo)
        {
            bigSuccessGo.SetActive(result == EEvolveResult.bigSuccess);
        }
        if (superSuccessGo)
        {
            superSuccessGo.SetActive(result == EEvolveResult.superSuccess);
        }
    }

    /// <summary>
    /// Covers indexes front to tail-1 and needs at least tail materials; e.g. (0, 3) needs three
    /// entries, or no icon is shown. Icon slot i shows material i.
    /// </summary>
    void ItemShow(EvolutionData data, int front, int tail)
    {
        if (data.Materials.Count > tail - 1)
        {
            for (int i = front; i < tail; i++)
            {
                var itemData = ItemDB.Instance.GetItemById(data.Materials[i].ItemId);
                if (itemData != null && UiIcons.Length > i)
                {
                    UiIcons[i].gameObject.SetActive(true);
                    UiIcons[i].atlas = itemData.atlas;
                    UiIcons[i].spriteName = itemData.icoName;
                }
            }
        }
    }

    void HidAllItem()
    {
        for (int i = 0; i < UiIcons.Length; i++)
        {
            UiIcons[i].gameObject.SetActive(false);
        }
    }

    public void OnClose()
    {
        tweenGo.HideTweenControl();
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
