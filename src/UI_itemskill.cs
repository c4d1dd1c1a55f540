/*
 * Shows one row of the skill list: the skill's name, icon and level, then a lock, a max-level
 * note, or the next level's cost with an upgrade button. InitItemInfo stores the SkillItemdata and
 * BackPackController and calls refurshUIstatus. refurshUIstatus looks up the next level in
 * SkillDB, fills the cost through refurshCostType, and enables the button only when both the
 * player's level and ifcanPurchase allow it. The button sends the upgrade request through the
 * controller. Holding the row for one second shows a tips panel with the description, next-level
 * text and cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_itemskill : MonoBehaviour
{
	[SerializeField]
	private UILabel m_ItemName;
	[SerializeField]
	private UISprite m_ItemIcon;
	[SerializeField]
	private UILabel costprice;
	[SerializeField]
	private UILabel currentLevel;
	[SerializeField]
	private UILabel NeedSkilllevelDes;
	[SerializeField]
	private UILabel btnLabel;
	[SerializeField]
	private UISprite CostType;
	[SerializeField]
	private UISprite LockStatus;
	[SerializeField]
	private UIButton UpGradeBtn;
	private BackPackController mbagControl;
	private SkillItemdata m_skillData;
	private SkillItemdata nextSkillItemdata;
	private string CannotUseBtnSpritename = "btn-sgrey";
	private string useBtnSpriteName = "btn-sgreen";
	/// <summary>
	/// Set once the label's prefab font size and position have been captured, so each later refresh
	/// resets to those values rather than to ones a previous refresh changed.
	/// </summary>
	private bool m_desDefaultsSaved;
	private int m_desFontSize;
	private Vector3 m_desPosition;

	/// <summary>
	/// Captures the label's defaults on the first call only, then writes them back. This undoes the
	/// larger font and upward shift of the max-level case before each refresh.
	/// </summary>
	private void RestoreDesDefaults()
	{
		if (!m_desDefaultsSaved)
		{
			m_desFontSize = NeedSkilllevelDes.fontSize;
			m_desPosition = NeedSkilllevelDes.transform.localPosition;
			m_desDefaultsSaved = true;
		}
		NeedSkilllevelDes.fontSize = m_desFontSize;
		NeedSkilllevelDes.transform.localPosition = m_desPosition;
	}

	private PlayerAttribute mplayerAttr
	{
		get
		{
			// Read from the main actor on every access, so the level check always uses the
			// player's current level.
			return GameMainController.Instance.MainActor.RoleAttribute;
		}
	}

	public void InitItemInfo(SkillItemdata itemData, BackPackController bagCtrl)
	{
		m_skillData = itemData;
		// A null skill logs and returns before the controller is stored, so the previous
		// controller is kept.
		if (m_skillData == null)
		{
			Logger.LogError("SkillItemdata error ");
			return;
		}
		mbagControl = bagCtrl;
		refurshUIstatus();
	}

	private void refurshCostType()
	{
		if (nextSkillItemdata != null)
		{
			// Only condition 2 sets the cost sprite and amount, for example upgradeProps 5 selects
			// item_5; conditions 0 and 1 leave both as they were.
			switch (nextSkillItemdata.upgradeCondition)
			{
			case 0:
				break;
			case 1:
				break;
			case 2:
				CostType.spriteName =("item_" +  nextSkillItemdata.upgradeProps);
				costprice.text = string.Empty + nextSkillItemdata.skillCount;
				break;
			}
		}
		else
		{
			Logger.LogError("nextSkillItemdata is null ");
		}
	}

	public void refurshUIstatus()
	{
		m_ItemName.text = m_skillData.Name;
		currentLevel.text = "Lv." + m_skillData.level;
		CostType.gameObject.SetActive(true);
		// Must run before the branches below, because the max-level branch changes the font and
		// position and the other branches expect the defaults.
		RestoreDesDefaults();
		// A locked skill hides the upgrade button and level text and shows the required player
		// level; the icon's visibility is not changed here.
		if (!m_skillData.ifunlock)
		{
			UpGradeBtn.gameObject.SetActive(false);
			LockStatus.gameObject.SetActive(true);
			currentLevel.text = string.Empty;
			NeedSkilllevelDes.text = string.Format(GameConstDB.Instance.GetConstByKey("NeedPlayerLevel"), m_skillData.NeedPlayerLevel);
			return;
		}
		m_ItemIcon.gameObject.SetActive(true);
		m_ItemIcon.spriteName = m_skillData.Icon;
		LockStatus.gameObject.SetActive(false);
		int nextLevelID = m_skillData.nextLevelID;
		// A nextLevelID of 0 marks the top level, which shows the full-level note instead of a
		// cost or button.
		if (nextLevelID == 0)
		{
			CostType.gameObject.SetActive(false);
			UpGradeBtn.gameObject.SetActive(false);
			NeedSkilllevelDes.gameObject.SetActive(true);
			NeedSkilllevelDes.text = GameConstDB.Instance.GetConstByKey("HasFullLevel");
			NeedSkilllevelDes.fontSize = 28;
			// This offset is applied from the label's original position on each refresh.
			NeedSkilllevelDes.transform.localPosition = m_desPosition + Vector3.up * 15f;
			return;
		}
		// Kept in a field because refurshCostType, ifcanPurchase and the level check below all
		// read it.
		nextSkillItemdata = SkillDB.Instance.getSkillItemById(nextLevelID);
		refurshCostType();
		// Example: a player at level 20 against a requirement of 25 sees the requirement text and
		// no button; at level 25 or above the button shows and the text hides.
		bool levelReached = mplayerAttr.Level >= nextSkillItemdata.NeedPlayerLevel;
		NeedSkilllevelDes.gameObject.SetActive(!levelReached);
		UpGradeBtn.gameObject.SetActive(levelReached);
		NeedSkilllevelDes.text = string.Format(GameConstDB.Instance.GetConstByKey("NeedPlayerLevel"), nextSkillItemdata.NeedPlayerLevel);
		bool canPurchase = ifcanPurchase();
		if (levelReached && canPurchase)
		{
			UpGradeBtn.collider.enabled = true;
			// The button's children are looked up by name, so the names Sprite_bg, UpGradeBtn and
			// cannottupgrade must match the prefab.
			UpGradeBtn.transform.FindChild("Sprite_bg").GetComponent<UISprite>().spriteName = useBtnSpriteName;
			UpGradeBtn.transform.FindChild("UpGradeBtn").gameObject.SetActive(true);
			UpGradeBtn.transform.FindChild("cannottupgrade").gameObject.SetActive(false);
		}
		else
		{
			UpGradeBtn.transform.FindChild("Sprite_bg").GetComponent<UISprite>().spriteName = CannotUseBtnSpritename;
			// Disabling the collider blocks clicks on the greyed-out button.
			UpGradeBtn.collider.enabled = false;
			UpGradeBtn.transform.FindChild("UpGradeBtn").gameObject.SetActive(false);
			UpGradeBtn.transform.FindChild("cannottupgrade").gameObject.SetActive(true);
		}
	}

	private bool ifcanPurchase()
	{
		if (nextSkillItemdata == null)
		{
			return false;
		}
		int num = 0;
		return num >= nextSkillItemdata.skillCount;
	}

	public void OnUpGradeBtnClick()
	{
		if (mbagControl == null)
		{
			return;
		}
		// Requests the upgrade by the current skill's Id; the row refreshes only when
		// refurshUIstatus is called again.
		mbagControl.SendUpgradePro(m_skillData.Id);
	}

	public void OnItemPress()
	{
		// Started by name so that OnItemRelease can stop it before the one-second wait ends.
		StartCoroutine("PressTimekeeping");
	}

	public void OnItemRelease()
	{
		StopCoroutine("PressTimekeeping");
	}

	private IEnumerator PressTimekeeping()
	{
		yield return new WaitForSeconds(1f);
		ShowDetailTips();
	}

	private void ShowDetailTips()
	{
        // At the top level, the tips show the HasFullLevel text instead of NextSkillDes.
        string nextLevelNeedDes = (m_skillData.nextLevelID != 0) ? m_skillData.NextSkillDes : GameConstDB.Instance.GetConstByKey("HasFullLevel");
		
		// The controller's HideTweenControl is passed as the Action the tips panel receives, and
		// the cooldown is formatted into the CoolDownTips text.
		mbagControl.BagTipsShow.IntiBackPackSkillItem(m_skillData.Name, m_skillData.Desc, nextLevelNeedDes, string.Format(GameConstDB.Instance.GetConstByKey("CoolDownTips"), m_skillData.cooldownTime), new Action(mbagControl.HideTweenControl));
		mbagControl.ShowTweenControl(mbagControl.BagTipsShow.gameObject);
	}
}
