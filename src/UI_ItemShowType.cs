/*
 * A tab button for one item show type. InitData stores the type and click callback, renames the
 * object after the type, takes the icon name from ItemShowTypeDB for both the sprite and the
 * button's normal sprite, and starts the tab unselected. A click hands this tab to the callback.
 */
using UnityEngine;
using System;
using Protocols;

public class UI_ItemShowType : MonoBehaviour
{
    [SerializeField]
    public ItemShowType ShowType;         //当前显示的类型
    [SerializeField]
    private UISprite iconSprite;          //图标图片

    [SerializeField]
    private UnityEngine.GameObject selectedGo;      //选中状态
    [SerializeField]
    private UIButton typeButton;           //类型按钮

    Action<UI_ItemShowType> clickHandler;      //点击处理

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData(ItemShowType showType, Action<UI_ItemShowType> clickHandler)
    {
        ShowType = showType;
        this.clickHandler = clickHandler;
        gameObject.name = showType.ToString();
        ShowTypeData typeData = ItemShowTypeDB.Instance.GetShowTypeData(showType);

        // An unknown type keeps the previous icon and button sprite, but the tab is still reset to
        // unselected and activated.
        if (typeData != null)
        {
            iconSprite.name = typeData.ShowTypeIcon;
            //设置按钮状态
            typeButton.normalSprite = typeData.ShowTypeIcon;
            iconSprite.spriteName = typeData.ShowTypeIcon;
        }
        SelectState(false); //选中为flase的时候为隐藏
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 选中状态
    /// </summary>
    /// <param name="isSelected"></param>
    public void SelectState(bool isSelected)
    {
        selectedGo.SetActive(isSelected);
    }

    #region 响应事件
    /// <summary>
    /// 点击类型按钮
    /// </summary>
    public void OnClickType()
    {
        if (clickHandler != null)
        {
            clickHandler(this);//初始化类型一样的物品显示
        }
    }
    #endregion
}
