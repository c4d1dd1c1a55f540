/*
 * Drives one style button in the search view. InitStyleType clears the selection mark, stores the
 * owning SearchViewCtrl and style, and applies that style's background sprite from ItemDB. A click
 * marks the button selected and reports its style back to the owner.
 */
using UnityEngine;
using Common;

// 管理单个风格按钮的交互
public class UI_StyleTypeCtrl : MonoBehaviour {
    [SerializeField]
    private UISprite m_BgSprite;
    [SerializeField]
    private GameObject m_SelectMark;

    private SearchViewCtrl m_UiCtrl;

    public StyleType CurStyleType { get; private set; }

    public void InitStyleType(SearchViewCtrl ctrl, StyleType type)
    {
        SetSelectState(false);
        m_UiCtrl = ctrl;
        CurStyleType = type;

        // Without ItemDB the button is hidden, but its controller and style are already stored.
        if (!GlobalFunc.CheckField("InitStyleType", ItemDB.Instance))
        {
            gameObject.SetActive(false);
            return;
        }

        StyleData data = ItemDB.Instance.GetStyleDataByType(type);
        if (data != null)
        {
            // The background sprite comes from the style data. If no data is found, the old
            // sprite stays.
            m_BgSprite.spriteName = data.BgSpriteName;
            m_BgSprite.MakePixelPerfect();
        }
    }

    // “风格"按钮被点击回调
    public void OnStyleClick()
    {
        // The selection mark is set even when no owning controller exists; only the report is
        // skipped then.
        SetSelectState(true);
        if (m_UiCtrl != null)
        {
            m_UiCtrl.SelectSearchCond(CurStyleType);
        }
    }

    // 设置是否选中
    public void SetSelectState(bool isSelected)
    {
        m_SelectMark.SetActive(isSelected);
    }
}
