/*
 * Shows an accumulated-diamond-consumption activity on two pages: a suit model page, used when the
 * activity's data lists any suits, and an exchange page with a scrolling grid of reward tiers.
 * InitItem must run before Show, because it loads the activity data and decides which page Show
 * opens. Page switches go through tween callbacks, and the curPage field lets the charge and hide
 * buttons know which panel is on screen. A draw click from a grid tile sends a gift request and
 * stores the tier id. A successful response shows that tier's rewards and broadcasts the id so the
 * tiles can refresh their state.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;


public class ActivityAccConsume : ActivityItem {

	enum ConsumePage
	{
		Model,
		Exchange,
	}

	ConsumePage curPage;

	//model
	public UILabel nowCostDiamond;

	public UILabel suitNameLab;
	public UILabel suitNeedDiaomondLab;
	public UISprite suitDrawState;
	public UILabel suitDesLab;
	public GameObject ExchangeTips;
	public UISprite leftBtn;
	public UISprite rightBtn;

	public GameObject modelDisisplayPart;
	public int cameraDeepth;
	public Vector3 modelShowPos;
	public Vector3 modelShowRos;

	/// <summary>
	/// Suit id to the tier ids that belong to that suit; SuitIds holds its keys in enumeration
	/// order, and curSelectId is an index into SuitIds, not a suit id.
	/// </summary>
	private Dictionary<int,List<int>> CurSuitIds;
	private List<int> SuitIds;
	private int curSelectId;
	/// <summary>
	/// Suit lookup used only by ChakeSuitIsState to read the draw states of a suit's tiers.
	/// </summary>
	private Dictionary<int,List<int>> AllSuitIds;

	//exchange
	public GameObject DrawPart;
	public UILabel DruationLab;
	public UILabel NowprogressInfoLabel;
	
	public UIGrid ItemGrid;
	public UIScrollView ItemScrollView;
	public UIPanel scrollPanel;
	private List<ActivityAccConsumeItem> cachedItems = new List<ActivityAccConsumeItem>();
	private GridShowInfo<ActivityAccConsumeItem,ActivityAccConsumeData> activityAccItems;
	public ActivityAccConsumeItem accItemPrefab;
	/// <summary>
	/// Tier id of the last draw request; the response handler uses it, so each new click overwrites
	/// it.
	/// </summary>
	private int curDrawId;

	private string stringDruation { get{return GameConstDB.Instance.GetConstByKey("ActionDruationTimeDes");}}

	/// <summary>
	/// Falls back to 0 when no detail info is held or it is not of the accumulated-consume type.
	/// </summary>
	private int nowConsumeValue {get { return netDetailInfo!=null? netDetailInfo.AccConsumeDiamond: 0;}}

	private ActivityAccConsumeDB localActivityData;
	private ActivityAccConsumeDetailInfo netDetailInfo{ get{ return activityDetailInfo as ActivityAccConsumeDetailInfo;}}

	private bool IsHaveSuitData;

	/// <summary>
	/// The handler is registered here so a gift response is handled on whichever page is showing.
	/// </summary>
	protected override void InitItem()
	{
		localActivityData = DatabaseMgr.GetGameDB<ActivityAccConsumeDB>(false);

		InitModelData();

		AddNetworkHandler(ProtoID.CMD_ACTIVITY_ACCCONSUME_GIFT_RSP, OnActivityAccConsumeGiftRsp);
	}
	
		
	protected override void Show ()
	{
		if(IsHaveSuitData)
		{
			ShowModelDisplayView();
		}else{
			ShowDrawPageView();
		}
	}

	void InitModelData()
	{
		// Runs the lookup once; later calls keep the first suit lists.
		if(CurSuitIds == null)
		{
			CurSuitIds = localActivityData.GetSuitIds();
			AllSuitIds = localActivityData.GetAllSuitIds();
			SuitIds =  new List<int>(CurSuitIds.Keys);

			// IsHaveSuitData stays false when there are no suits, and Show then opens the exchange
			// page directly.
			if(SuitIds != null && SuitIds.Count >=1)
			{
				IsHaveSuitData = true;
			}
		}
	}

	void ShowModelDisplayView()
	{
		curPage = ConsumePage.Model;
	
		InitDisplayView();

		// The page is filled in the callback passed to ShowTweenControl, after the selection index
		// has been set.
		TweenControlTips.ShowTweenControl(modelDisisplayPart,ShowModelPage);
	}

	void InitDisplayView()
	{
		// Selects the first suit that is not in state 2, that is, not fully drawn; if every suit
		// is fully drawn the first suit stays selected.
		curSelectId = 0;

		for(int i=0; i<SuitIds.Count;i++)
		{
			if(ChakeSuitIsState(SuitIds[i]) != 2)
			{
				curSelectId = i;
				break;
			}
		}
	}

	void ShowModelPage()
	{
		if(SuitIds.Count <curSelectId)
			return;

		InitSuitInfoLab();

		InitSuidStateInfo();

		InitLeft_RightBtnState();

		ShowModel();
	}
	void InitSuitInfoLab()
	{
		ActivityAccConsumeData itemInfo = localActivityData.GetItemDataBySuitId(SuitIds[curSelectId]);

		if(itemInfo != null && suitDesLab)
		{
			suitDesLab.text = string.Format(itemInfo.Description,itemInfo.Consume);
		}

		if(curSelectId>=SuitIds.Count)
			return;

		curSuitData = 	SuitdataDB.Instance.GetSuitData(SuitIds[curSelectId]);
		suitNameLab.text = curSuitData.SuitName;
		ExchangeTips.gameObject.SetActive(localActivityData.IsHaveUnDrawItem());
	}	
	SuitData curSuitData;

	void InitSuidStateInfo()
	{
		int nowValue = nowConsumeValue;

		nowCostDiamond.text = nowValue.ToString();

		var suitInfoIds =  CurSuitIds[SuitIds[curSelectId]];
		int needConsumeValue = 0;
		// The state comes from ChakeSuitIsState: 0 hides the badge, 2 uses the first sprite and 1
		// the second.
		int suitState = ChakeSuitIsState(SuitIds[curSelectId]);

		// The required amount is the sum of the Consume values of the suit's tiers; for example,
		// tiers of 100 and 300 show 400.
		foreach(var item in suitInfoIds)
		{
			ActivityAccConsumeData itemData = localActivityData.GetComsumeItem(item);

			needConsumeValue += itemData.Consume;
		}

		suitNeedDiaomondLab.text = needConsumeValue.ToString();

		suitDrawState.gameObject.SetActive(suitState != 0);

		suitDrawState.spriteName = suitState == 2 ? "yiduihuan":"keduihuan";
	}

	void InitLeft_RightBtnState()
	{
		// Only the enabled flags change, so the sprites can be hidden while their clicks still
		// reach ToLeftSuitClick and ToRightSuitClick, which clamp the index.
		leftBtn.enabled = curSelectId >0;
		rightBtn.enabled = curSelectId <SuitIds.Count -1;
	}

	void ShowModel()
	{
		ModelDisplayCtrl.DisplayClothes(curSuitData.SuitIds,cameraDeepth,modelShowPos,modelShowRos);
	}

	/// <summary>
	/// Returns 0 if any of the suit's tiers is CannotDraw. It returns 2 if every tier found is
	/// HasDraw, and also when no tier is found. Otherwise it returns 1: for example, [HasDraw,
	/// CanDraw] gives 1 and [HasDraw, HasDraw] gives 2.
	/// </summary>
	int ChakeSuitIsState(int suitId)
	{
		bool isNotDraw = true;

		if(AllSuitIds.ContainsKey(suitId))
		{
			for(int i=0;i<AllSuitIds[suitId].Count;i++)
			{
				ActivityAccConsumeData itemData = localActivityData.GetComsumeItem(AllSuitIds[suitId][i]);

				if(itemData != null) 
				{
					if(itemData.DrawState == ActivityAccConsumeData.DrawStateEnum.CannotDraw)
					{
						return 0;
					}
					else
					{
						// A tier missing from the database is skipped and does not affect the
						// result.
						isNotDraw = isNotDraw && itemData.DrawState == ActivityAccConsumeData.DrawStateEnum.HasDraw;
					}
				}
			}

		}

		return isNotDraw? 2: 1;
	}

	void ShowDrawPageView()
	{
		curPage = ConsumePage.Exchange;

		TweenControlTips.ShowTweenControl(DrawPart);

		InitGridInfo();

		InitTimeLab();

		ShowGrid();
	}

	void InitGridInfo()
	{
		// The grid helper and its init callback are built once and reused on later visits to the
		// exchange page.
		if(activityAccItems == null)
		{
			activityAccItems = new GridShowInfo<ActivityAccConsumeItem,ActivityAccConsumeData>(accItemPrefab,ItemGrid,cachedItems);
			activityAccItems.InitCallback = delegate(ActivityAccConsumeItem ctrl, ActivityAccConsumeData data) {
				ctrl.gameObject.SetActive(true);
				ctrl.DisplayItemInfo(data);
				// Each tile's draw button is routed back to OnDrawItemClick here.
				ctrl.DrawHandler = this.OnDrawItemClick;
			};
		}
	}

	void InitTimeLab()
	{
			ActivityLocalData activityDate =  SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetLocalDataByType(ActivityType.AccConsume);

			if(activityDate != null)
			{
				DateTime start = activityDate.StartDateTime;
				DateTime end = activityDate.EndDateTime;
				// The format string receives eight values: month, day, hour and minute of the
				// start, then the same four for the end.
				DruationLab.text = string.Format(stringDruation,start.Month,start.Day,start.Hour,start.Minute,end.Month,end.Day,end.Hour,end.Minute);
			}

			NowprogressInfoLabel.text = nowConsumeValue.ToString();
	}

	void ShowGrid()
	{
		if(localActivityData == null)
		{
			return;
		}

		UI_CommonLogic.ShowScrollGrid<ActivityAccConsumeItem,ActivityAccConsumeData>
			(activityAccItems,localActivityData.ActivityAccConsumeDatas);
	}

	public void ToLeftSuitClick()
	{
		curSelectId --;
		// Clamped at 0 so repeated left clicks stay on the first suit.
		curSelectId = Mathf.Max(0,curSelectId);
		ShowModelPage();
	}

	public void ToRightSuitClick()
	{
		curSelectId++;
		// Clamped at the last index.
		curSelectId = Mathf.Min(curSelectId,SuitIds.Count - 1);
		ShowModelPage();
	}

	public void OnToChargeClick()
	{

		var curPart = curPage == ConsumePage.Exchange? DrawPart:modelDisisplayPart;
		
		// The 3D model is hidden before the tween because it is not part of the tweened panel.
		ModelDisplayCtrl.Hide();

		TweenControlTips.HideTweenControl(curPart.gameObject,() => {
			UIPayCtrl.ShowPayInfoPanel();
			// The pay panel opens and this activity view is deactivated only after the hide tween
			// finishes.
			gameObject.SetActive(false);
			});
	}

	public void OnToExchangeClick()
	{
		ModelDisplayCtrl.Hide();

		TweenControlTips.HideTweenControl(modelDisisplayPart,ShowDrawPageView);
	}

	public void OnHideClick()
	{
		// From the exchange page, hiding goes back to the model page when suits exist; otherwise,
		// and from the model page, the whole view is hidden.
		if(curPage == ConsumePage.Exchange)
		{
			if(IsHaveSuitData)
			{
				TweenControlTips.HideTweenControl(DrawPart,ShowModelDisplayView);
			}else
			{
				TweenControlTips.HideTweenControl(DrawPart,Hide);
			}
		}else{
			ModelDisplayCtrl.Hide();
			TweenControlTips.HideTweenControl(modelDisisplayPart,Hide);

		}
	}

	void OnDrawItemClick(int itemId)
	{
		curDrawId = itemId;

		ActivityAccConsumeGiftReq req = new ActivityAccConsumeGiftReq();

		req.id = activityId;
		req.AccConsumeID = itemId;

		NetworkLogic.SendProto(req, false);
	}

	void OnActivityAccConsumeGiftRsp(Protocol proto)
	{
		ActivityAccConsumeGiftRsp rep = proto.GetBody() as ActivityAccConsumeGiftRsp;

		// The response is only acted on when it succeeded and carries this activity's id; the tier
		// shown is taken from curDrawId.
		if(rep != null && rep.ErrorCode == ErrorCode.ERR_SUCCEED && rep.id == activityId)
		{
			ShowAward(curDrawId);

			// ActivityAccConsumeItem tiles listen for this message and update only the tile whose
			// ID matches.
			Messenger<ConsumeMsgs>.Broadcast(ConsumeMsgs.DrawAccConsumeCallBack,curDrawId);
		}
	}

	void ShowAward(int accItemId)
	{
		ActivityAccConsumeData itemData = localActivityData.GetComsumeItem(accItemId);

		if(itemData != null)
		{
			AwardItemController.Show(itemData.AwardRewardItems, null, true, 6, false);
		}
	}
}
