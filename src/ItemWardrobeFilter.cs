/*
 * A wardrobe tab: InitData stores its show type and click callback, names the GameObject after the
 * type, takes both button and icon sprite from the type's ShowTypeIcon, and starts unselected.
 * OnClickType only forwards to the callback; highlighting is left to SelectState.
 */
using System;
using UnityEngine;

/// <summary>
/// One show-type tab of the wardrobe.
/// </summary>
public class ItemWardrobeFilter : MonoBehaviour
{
    public ItemShowType ShowType;
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private GameObject selectedGo;
    [SerializeField]
    private UIButton typeButton;

    private Action<ItemWardrobeFilter> clickHandler;

    public void InitData(ItemShowType showType, Action<ItemWardrobeFilter> clickHandler)
    {
        ShowType = showType;
        this.clickHandler = clickHandler;
        gameObject.name = showType.ToString();
        ShowTypeData typeData = ItemShowTypeDB.Instance.GetShowTypeData(showType);
        // Without a table row the sprites keep their current names.
        if (typeData != null)
        {
            typeButton.normalSprite = typeData.ShowTypeIcon;
            iconSprite.spriteName = typeData.ShowTypeIcon;
        }
        SelectState(false);
    }

    public void SelectState(bool isSelected)
    {
        selectedGo.SetActive(isSelected);
    }

    public void OnClickType()
    {
        if (clickHandler != null)
        {
            clickHandler(this);
        }
    }
}
