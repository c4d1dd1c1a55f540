/*
 * Shows one suit slot as a button in the bag. InitSuitInfo fills the icon and name from a
 * SuitData's main item, and InitIndex labels a numbered slot. Both enable the button only when
 * this slot is not the one last clicked. m_CurSelect is static, so the latest click across all
 * slots wins.
 */
using UnityEngine;

public class UI_SuitItemShow : MonoBehaviour
{
	[SerializeField]
	private UISprite m_SuitIcon;
	[SerializeField]
	private UILabel m_SuitName;
	[SerializeField]
	private UIButton m_SuitButton;
	private FittingItemInfo m_FittingInfo;
	private BagCtrl m_LogicCtrl;
	private static UI_SuitItemShow m_CurSelect;
	/// <summary>
	/// Starts non-null so that InitIndex can set SuitId on a slot that never received InitSuitInfo.
	/// </summary>
	private SuitData m_CurSuitData = new SuitData();

	public SuitData CurSuitData
	{
		get
		{
			return m_CurSuitData;
		}
	}

	public FittingItemInfo CurFittingInfo
	{
		get
		{
			return m_FittingInfo;
		}
	}

	public void InitSuitInfo(SuitData suit, BagCtrl bagCtrl)
	{
		if (bagCtrl != null)
		{
			m_LogicCtrl = bagCtrl;
		}
		m_CurSuitData = suit;
		ItemData mainItem = suit.MainItem;
		if (mainItem != null)
		{
			if (m_SuitIcon)
			{
				m_SuitIcon.atlas = mainItem.atlas;
				m_SuitIcon.spriteName = mainItem.icoName;
			}
			if (m_SuitName)
			{
				m_SuitName.text = suit.SuitName;
			}
		}
		// Evaluated only at init, so the clicked slot appears disabled after the next refresh, not
		// at the moment of the click.
		m_SuitButton.isEnabled = (m_CurSelect != this);
	}

	public void InitIndex(int index, BagCtrl bagCtrl)
	{
		if (bagCtrl != null)
		{
			m_LogicCtrl = bagCtrl;
		}
		m_CurSuitData.SuitId = index;
		if (m_SuitName)
		{
			// Example: index 103 gives the mysuitTitle text followed by 3.
			m_SuitName.text = string.Concat(new object[]
			{
				GameConstDB.Instance.GetConstByKey("mysuitTitle"),
				index - 100
			});
		}
		m_SuitButton.isEnabled = (m_CurSelect != this);
	}

	public void OnItemClick()
	{
		if (m_LogicCtrl != null)
		{
			m_CurSelect = this;
			// A suit without a main item takes the empty-suit path; both paths then open the same
			// settings detail.
			if (m_CurSuitData.MainItem != null)
			{
				m_LogicCtrl.ProcessSuit(m_CurSuitData.SuitId);
				m_LogicCtrl.ShowSuitSettingDetail(m_CurSuitData);
			}
			else
			{
				m_LogicCtrl.ProcessEmptySuit();
				m_LogicCtrl.ShowSuitSettingDetail(m_CurSuitData);
			}
		}
		else
		{
			Logger.LogError("m_LogicCtrl is null");
		}
	}
}
