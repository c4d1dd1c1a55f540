/*
 * Shows one item card in a manufacture list. Show fills the icon, the name, the owned count or
 * locked state and the level stars from the item data and the player's package. It then calls the
 * virtual UpdateItemSign hook, which does nothing here, so subclasses can add markers. Clicks are
 * forwarded to the callback passed to Show.
 */
using UnityEngine;
using System;

public class ManufactureItem : MonoBehaviour
{
    public UISprite Icon;

    public UILabel Name;
    public UILabel Count;
    public GameObject Owned;
    public GameObject Locked;
    public GameObject Selected;
    public GameObject[] Stars;
    public UIGrid StarGrid;

    private ItemData mData = null;
    public ItemData MData
    {
        get
        {
            return mData;
        }
    }

    private Action<ManufactureItem> onItemClick;

    public virtual void Show(ItemData itemData, Action<ManufactureItem> onClick)
    {
        onItemClick = onClick;
        Item item = GameMainController.Instance.GetPackageNetData.GetItemById(itemData.id);
        mData = itemData;

        if (Icon)
        {
            Icon.atlas = itemData.atlas;
            Icon.spriteName = itemData.icoName;
        }

        if (Name)
        {
            Name.text = itemData.name;
        }

        // The ownership markers are touched only when all three references are set; otherwise they
        // keep their previous state.
        if (Owned && Count && Locked)
        {
            if (item != null)
            {
                Count.text = item.Count.ToString();
                Owned.SetActive(true);
                Locked.SetActive(false);
            }
            else
            {
                Owned.SetActive(false);
                Locked.SetActive(true);
            }
        }

        // Level 3 with five stars lights the first three. A level above the star count leaves the
        // stars as they were.
        if (itemData.level <= Stars.Length)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].SetActive(i < itemData.level);
            }
        }

        UpdateItemSign(item, itemData.id);
        gameObject.SetActive(true);
        if (StarGrid)
        {
            StarGrid.Reposition();
        }
    }

    public virtual void UpdateItemSign(Item item, int itemId)
    { }

    public void UpdataSelectState(bool isSelected)
    {
        if (Selected)
        {
            Selected.SetActive(isSelected);
        }
    }

    public void OnItemClick()
    {
        if (onItemClick != null)
        {
            onItemClick(this);
        }
    }
}
