/*
 * Shows one evolution wish item. Show reads the item's icon, name and owned count, then ShowUseBuy
 * shows the use panel when some are owned and the buy panel otherwise. On the buy panel the add
 * and subtract buttons, held presses and typed input all go through SetCount, which keeps the
 * quantity within maxBuyCount from SetBuyInfo. Use and buy clicks go back to the caller through
 * the callbacks given to Show, and isUse records whether this wish is the one in use.
 */
using Protocols;

using System;
using UnityEngine;

public class EvolutionWishItem : MonoBehaviour
{
	public UISprite UiIcon;
	public UILabel UiName;
	public UILabel UiCount;
	public UILabel[] UiSuccess;
	public UILabel[] UiLevel;
	public GameObject UseGo;
	public GameObject BuyGo;
	public GameObject UseBtn;
	public GameObject NoUseBtn;

	#region AddSubtract
	public GameObject AddBtn;
	public GameObject SubtractBtn;
	public UILabel UiBuyCount;
	public UIInput UiInput;
	public UILabel UiCostValue;
	public UISprite UiCostIcon;

	private bool isInPress = false;
	private int buyCount = 0;
	/// <summary>
	/// Upper bound for buyCount, set by SetBuyInfo from the player's currency. It stays 0 until
	/// then, so SetCount clamps any count to 0.
	/// </summary>
	private int maxBuyCount = 0;
	#endregion

	private Action<EvolutionWishItem> onUse;
	private Action<EvolutionWishItem> onBuy;
	private EvolutionWishData curData = null;

	private bool isUse;
	public EvolutionWishData CurData
	{
		get
		{
			return curData;
		}
		set
		{
			curData = value;
		}
	}
	public bool IsUse
	{
		get
		{
			return isUse;
		}
		set
		{
			isUse = value;
		}
	}

	public int BuyCount
	{
		get
		{
			return buyCount;
		}
		set
		{
			buyCount = value;
		}
	}

	void Awake()
	{
		UIEventListener.Get(AddBtn).onPress = AddPress;
		UIEventListener.Get(SubtractBtn).onPress = SubtractPress;
	}

	/// <summary>
	/// AddPress and SubtractPress share this handle, so only one repeat schedule runs at a time.
	/// Pressing the other button while one is held starts nothing new.
	/// </summary>
	Timer.TimerHandler timerHandler;
	/// <summary>
	/// 长按
	/// </summary>
	/// <param name="go"></param>
	/// <param name="ispress"></param>
	public void AddPress(GameObject go, bool ispress)
	{
		isInPress = ispress;
		if (ispress)
		{
			if (timerHandler == null)
			{
				// The handle is kept so the matching release can remove the repeating OnAddClick
				// schedule.
				timerHandler = Timer.RegSchedule(1f, -1, 0.1f, OnAddClick);
			}
		}
		else if (timerHandler != null)
		{
			timerHandler.RemoveTimer();
			timerHandler = null;
		}
	}

	public void SubtractPress(GameObject go, bool ispress)
	{
		isInPress = ispress;
		if (ispress)
		{
			if (timerHandler == null)
			{
				timerHandler = Timer.RegSchedule(1f, -1, 0.1f, OnSubtractClick);
			}
		}
		else if (timerHandler != null)
		{
			timerHandler.RemoveTimer();
			timerHandler = null;
		}
	}

	public void OnAddClick()
	{
		SetCount(buyCount + 1);
	}

	public void OnSubtractClick()
	{
		SetCount(buyCount - 1);
	}

	private void SetCount(int number)
	{
		// Clamps to 0..maxBuyCount. With maxBuyCount 4, a request of 7 gives 4 and -1 gives 0; the
		// lower bound is applied second.
		buyCount = number <= maxBuyCount ? number : maxBuyCount;
		buyCount = buyCount >= 0 ? buyCount : 0;

		UiBuyCount.SetText(buyCount.ToString());

		if (UiInput)
		{
			UiInput.value = buyCount.ToString();
			UiInput.text = buyCount.ToString();
		}
		// The unit price is Diamond when it is positive and Gold otherwise, which matches
		// SetBuyInfo, where a diamond price overrides a gold one.
		UiCostValue.SetText((buyCount * (curData.Diamond <= 0 ? curData.Gold : curData.Diamond)).ToString());
	}

	private void SetBuyInfo()
	{
		if (curData != null)
		{
			if (curData.Gold > 0)
			{
				UiCostIcon.spriteName = UiInfoDB.Instance.GetTokenIcon(RewardType.Gold);
				UiCostValue.SetText((buyCount * curData.Gold).ToString());
				// The affordable count is rounded down: 230 gold at a price of 50 gives 4.
				maxBuyCount = Mathf.FloorToInt((float)GameMainController.Instance.MainActorAttr.Gold / (float)curData.Gold);
			}

			// This check runs after the gold one, so an item with both prices ends up priced,
			// iconed and capped in diamonds.
			if (curData.Diamond > 0)
			{
				UiCostIcon.spriteName = UiInfoDB.Instance.GetTokenIcon(RewardType.Diamond);
				UiCostValue.SetText((buyCount * curData.Diamond).ToString());
				maxBuyCount = Mathf.FloorToInt((float)GameMainController.Instance.MainActorAttr.Diamond / (float)curData.Diamond);
			}
		}
		// The quantity starts at 1, which SetCount lowers to 0 when nothing is affordable.
		SetCount(1);
	}

	public void OnInputChange()
	{
		int result = 1;
		// TryParse writes 0 on failure, so non-numeric text sets the count to 0 rather than the
		// initial 1.
		int.TryParse(UiInput.value, out result);
		SetCount(result);
	}

	public void Show(EvolutionWishData data, Action<EvolutionWishItem> use, Action<EvolutionWishItem> buy, EvolutionWishData useData = null)
	{
		// Null data leaves the item showing what it showed before, callbacks included.
		if (data == null)
		{
			return;
		}

		curData = data;
		onUse = use;
		onBuy = buy;

		if (useData == null)
		{
			isUse = false;
		}
		else
		{
			// The row counts as in use when its id matches the wish currently in use.
			isUse = data.Id == useData.Id;
		}

		ItemData itemData = ItemDB.Instance.GetItemById(data.Id);
		if (itemData != null)
		{
			if (UiIcon)
			{
				UiIcon.atlas = itemData.atlas;
				UiIcon.spriteName = itemData.icoName;
			}
			UiName.SetText(itemData.name);
		}

		int count = GetCount();
		UiCount.SetText(count.ToString());

		for (int i = 0; i < UiSuccess.Length; i++)
		{
			UiSuccess[i].SetText(string.Format("{0}%", curData.Percent));
		}

		for (int i = 0; i < UiLevel.Length; i++)
		{
			UiLevel[i].SetText(string.Format(GameConstDB.Instance.GetConstByKey("EvolutionWishUse"), curData.EvolveLevel));
		}

		ShowUseBuy(count);
	}

	//拥有道具
	private void ShowUseBuy(int ownCount)
	{
		if (UseGo)
		{
			UseGo.SetActive(ownCount > 0);
		}

		if (BuyGo)
		{
			BuyGo.SetActive(ownCount <= 0);
		}

		if (ownCount <= 0)
		{
			SetBuyInfo();
		}
		else
		{
			SetUseBtn(isUse);
		}
	}

	private int GetCount()
	{
		int count = 0;

		if (curData != null)
		{
			Item item = GameMainController.Instance.GetPackageNetData.GetItemById(curData.Id);
			if (item != null)
			{
				count = item.Count;
			}
		}
		return count;
	}

	public void OnUseClick()
	{
		if (GetCount() > 0)
		{
			if (onUse != null && curData != null)
			{
				// The flag flips before the callback, so onUse sees the new state; the buttons are
				// then synced to it.
				isUse = !isUse;
				onUse(this);
				SetUseBtn(isUse);
			}
		}
	}

	public void OnBuyClick()
	{
		if (onBuy != null)
		{
			onBuy(this);
		}
	}

	public void SetUseBtn(bool isUse)
	{
		this.isUse = isUse;
		// UseBtn is offered while the wish is not in use, and NoUseBtn while it is.
		UseBtn.SetActive(!isUse);
		NoUseBtn.SetActive(isUse);
	}
}
