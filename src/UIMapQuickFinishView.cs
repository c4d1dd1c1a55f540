/*
 * Shows the results of a multi-pass as a vertical list of ScenarioQuickFinishedItem entries and
 * reveals them one at a time. ShowQuicPassPage fills the grid, hides the entries and plays the
 * first one. Each entry's finish handler calls PlayAnim, which scrolls movePanel up one cell with
 * a SpringPanel and plays the next entry when the spring stops. A tap during playback
 * (HideGetPage) switches to speed mode, so the next PlayAnim scrolls the rest of the way in one
 * move and shows all entries. While open, the view also listens for bag item updates and forwards
 * them to each entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapQuickFinishView : MonoBehaviour
{
	[SerializeField]
	private UILabel levelNameLab;
	[SerializeField]
	private UIGrid getItemGrid;
	[SerializeField]
	private UIScrollView getItemScrollView;
	[SerializeField]
	private ScenarioQuickFinishedItem getItemPrefab;
	private GridShowInfo<ScenarioQuickFinishedItem, LevelQuickPlayData> getItemGridInfo;


	private List<ScenarioQuickFinishedItem> cachedItems = new List<ScenarioQuickFinishedItem>();

	public float moveStrength = 8f;
	public float speedStrength = 25f;
	public UIPanel movePanel;
	private bool isCanHide = true;
	private string levelDesFormat = "{0}   {1}";

	private bool isPlayEnd;//当前处于播放动画的状态
	private bool isRunSpeed;//是否处于加速状态

	private int nowPlayIndex;
	private int totalCount;
	private List<LevelQuickPlayData> curPassDatas;//现有的数据List

	public void InitPage()
	{
		gameObject.SetActive(false);
		getItemGridInfo = new GridShowInfo<ScenarioQuickFinishedItem, LevelQuickPlayData>(getItemPrefab, getItemGrid, cachedItems);
		getItemGridInfo.ScrollView = getItemScrollView;
		// Each entry is wired back to PlayAnim, so finishing one entry's tweens advances the
		// sequence.
		getItemGridInfo.InitCallback = (ctrl, data) =>
		{
			ctrl.InitQuickPlayData(data);
			ctrl.InitTimesTitleLab(string.Format(GameConstDB.Instance.GetConstByKey("QuickPassTemTimes"), GlobalFunc.GetChinesNumber(data.QuickType)));
			ctrl.PlayFinishedHandler = PlayAnim;
		};
	}

	private EventTag eventTag;

	private void _AttachItemUpdate()
	{
		if(eventTag == null){
			eventTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventBagItemUpdateInfo>>(EventId.Event_BagItemUpdateUpdate, OnBagItemUpdate);
		}
	}

	private void _Detach()
	{
		if(eventTag!= null){
			EventController.Instance.EventSystem.DetachHandler(eventTag);
			eventTag = null;
		}
	}

	public void OnBagItemUpdate(EventBagItemUpdateInfo info)
	{
		for (int i = 0; i < cachedItems.Count; i++)
		{
			cachedItems[i].BagItemUpdate(info);
		}
	}

	/// <summary>
	/// 播放动画
	/// </summary>
	private void PlayAnim()
	{
		if (nowPlayIndex >= totalCount)
		{
			PlayFinished();
			return;
		}
		// Normal mode scrolls one cell at moveStrength; speed mode scrolls all remaining cells at
		// speedStrength. Example: totalCount 4 and nowPlayIndex 2 give a two-cell move.
		float moveDis = !isRunSpeed ? getItemGrid.cellHeight : (totalCount - nowPlayIndex) * getItemGrid.cellHeight;
		float moveSpeed = !isRunSpeed ? moveStrength : speedStrength;
		Vector3 moveTarget = new Vector3(0, moveDis + movePanel.transform.localPosition.y, 0);
		SpringPanel panel = SpringPanel.Begin(movePanel.gameObject, moveTarget, moveSpeed);
		if (!isRunSpeed)
		{
			panel.onFinished = this.PlayItemAnimByIndex;
		}
		else
		{
			SetDisplayItemState(true);
			panel.onFinished = this.PlayFinished;
		}

	}

	private void PlayFinished()
	{
		isPlayEnd = true;
	}

	/// <summary>
	/// 设置显示信息项状态
	/// </summary>
	/// <param name="isshow"></param>
	private void SetDisplayItemState(bool isshow)
	{
		foreach (ScenarioQuickFinishedItem item in cachedItems)
		{
			// Only entries whose QuickType is below totalCount are switched.
			if (item.InitData != null && item.InitData.QuickType < totalCount)
			{
				item.gameObject.SetActive(isshow);
			}
		}
	}

	private void PlayItemAnimByIndex()
	{
		// Entries are matched by QuickType, not by list position; if no entry matches, the index
		// still advances.
		ScenarioQuickFinishedItem tangetItem = cachedItems.Find(m => m.InitData.QuickType == nowPlayIndex);
		if (tangetItem != null)
		{
			tangetItem.PlayAnim();
		}
		nowPlayIndex++;
	}

	public void ShowQuicPassPage(List<LevelQuickPlayData> passDatas)
	{
		if (passDatas == null)
			return;
		_AttachItemUpdate();
		curPassDatas = passDatas;
		TweenControlTips.ShowTweenControl(gameObject, () =>
		{
			SpringPanel.Begin(movePanel.gameObject, Vector3.zero, 80f);
		});
		// Example: three entries with QuickType 1, 2 and 3 give totalCount 4. Indexes 1, 2 and 3
		// are played, and the PlayAnim call at index 4 ends the sequence; without the +1 the third
		// entry would never play.
		totalCount = passDatas.Count + 1;//+1是为了额外添加滚动到底部的显示而设置		
		nowPlayIndex = 1;
		InitLabInfo();
		GenGrid();
		RevertState();
		// Entries are hidden after GenGrid because InitQuickPlayData activates each one. The first
		// entry is then played directly, without a scroll.
		SetDisplayItemState(false);
		PlayItemAnimByIndex();
	}

	private void InitLabInfo()
	{
		LevelQuickPlayData data = GlobalFunc.ListFirstOrDefalut(curPassDatas);
		if (data == null)
			return;
		levelNameLab.text = string.Format(levelDesFormat, SingletonVirtualDataBase<LevelDB>.Instance.GetLevelShortDes(data.LevelData.Id), data.LevelData.LevelName);
	}

	private void GenGrid()
	{
		UI_CommonLogic.ShowScrollGrid<ScenarioQuickFinishedItem, LevelQuickPlayData>(getItemGridInfo, curPassDatas);
	}

	private void RevertState()
	{
		isPlayEnd = false;
		isRunSpeed = false;
	}
	public System.Action HideCallBackAction;
	public void HideGetPage()
	{
		// The first tap only turns on speed mode, which takes effect on the next PlayAnim call;
		// the page closes only once isPlayEnd is set.
		if (!isRunSpeed)
		{
			isRunSpeed = true;
		}
		if (!isPlayEnd)
			return;//播放动画期间不让点击屏幕差所以当前的这个界面，但是可以使其加速
		TweenControlTips.HideTweenControl(gameObject, () =>
		{
			// The bag-update handler is detached only after the hide tween ends.
			_Detach();
			if (HideCallBackAction != null)
			{
				HideCallBackAction();
			}
		});
	}
}
