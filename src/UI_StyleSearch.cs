/*
 * Acts as a search filter button for one StyleType. InitStyleType clears the selection mark,
 * stores the SearchViewCtrl and styles the button from ItemDB. A click marks the button selected
 * and passes its type to the controller.
 */
using UnityEngine;

public class UI_StyleSearch : MonoBehaviour
{
	[SerializeField]
	private UISprite m_BgSprite;
	[SerializeField]
	private UILabel m_StyleName;
	[SerializeField]
	private GameObject m_SelectMark;
	private SearchViewCtrl m_UiCtrl;

	public StyleType CurStyleType { get; private set; }

	public void InitStyleType(SearchViewCtrl ctrl, StyleType type)
	{
		SetSelectState(false);
		m_UiCtrl = ctrl;
		CurStyleType = type;
		// If the ItemDB check fails, the button is hidden rather than shown unstyled.
		if (!GlobalFunc.CheckField("InitStyleType", new object[]{ItemDB.Instance}))
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			StyleData styleDataByType = ItemDB.Instance.GetStyleDataByType(type);
			if (styleDataByType != null)
			{
				// A non-empty VerBgSpriteName is used by itself; only the other path resizes the
				// sprite and sets the label's text and colour.
				if (!string.IsNullOrEmpty(styleDataByType.VerBgSpriteName))
				{
					m_BgSprite.spriteName = styleDataByType.VerBgSpriteName;
				}
				else
				{
					m_BgSprite.spriteName = styleDataByType.BgSpriteName;
					m_BgSprite.MakePixelPerfect();
					m_StyleName.text = styleDataByType.name;
					m_StyleName.color = styleDataByType.textColor;
				}
			}
		}
	}

	public void OnStyleClick()
	{
		// Only this button's mark is set here; marks on other buttons are not cleared.
		SetSelectState(true);
		if (m_UiCtrl != null)
		{
			m_UiCtrl.SelectSearchCond(CurStyleType);
		}
	}

	public void SetSelectState(bool isSelected)
	{
		m_SelectMark.SetActive(isSelected);
	}
}
