/// <summary>
/// Drives the guild panel's two tabs, a daily task list and a message board, through network
/// requests and the cached SociatyNetDatas. Show caches the net data, selects the default tab,
/// gives the task view its refresh and commit callbacks, and opens the task page. The tab click
/// handlers switch pages, and curPage makes HideAll run only when the visible page changes. Tasks
/// are requested only while DailyTaskData is null, messages only while refreshMsg is set, and the
/// response handlers store the data and redraw. isInReset and CurCommitTaskId block a second
/// refresh or commit while one is in flight.
/// </summary>
public class SociatyMsgBoardCtrl : NetworkBehaviour
{
	private enum MsgPage
	{
		Closed,
		Task,
		Board
	}

	/// <summary>
	/// Set on each Show so that the first visit to the message tab fetches the list; later visits
	/// reuse netDatas.Messages.
	/// </summary>
	private bool refreshMsg = true;

	[UnityEngine.SerializeField]
	private UITabSwitch tabSwitch;

	[UnityEngine.SerializeField]
	private UITabItem defaultToggle;

	// netdatas
	private SociatyNetDatas netDatas;

	// msg
	private SociatyMsgBoardCtrl.MsgPage curPage = SociatyMsgBoardCtrl.MsgPage.Closed;

	// task
	[UnityEngine.SerializeField]
	private UISociatyDailyTaskView dailyTaskView;

	/// <summary>
	/// Task awaiting a submit response, or 0 when there is none; any non-zero value makes
	/// CommitTaskAction ignore further clicks.
	/// </summary>
	private int CurCommitTaskId;

	/// <summary>
	/// True while a paid task-list refresh is in flight, so repeated refresh clicks send nothing.
	/// </summary>
	private bool isInReset;

	// msg view
	[UnityEngine.SerializeField]
	private UISociatyMsgView msgView;

	#region interface

	public void Show()
	{
		refreshMsg = true;
		netDatas = NetDataMgr.GetNetData<SociatyNetDatas>();
		gameObject.SetActive(true);
		tabSwitch.Select(defaultToggle);
		InitTaskLogic();
		ShowDailyTask();
	}

	public void Hide()
	{
		// Resetting to Closed makes the task page on the next Show run HideAll again.
		curPage = SociatyMsgBoardCtrl.MsgPage.Closed;

		gameObject.SetActive(false);
	}

	public void OnClickQuit()
	{
		Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitModule);
	}

	private void HideAll()
	{
		msgView.Hide();
		dailyTaskView.HideTaskView();
		dailyTaskView.HideTaskView();
	}

	#endregion

	#region override

	override public void OnEnableEx()
	{
		// ui event
		Messenger<MsgSociaty>.Listen<string>(MsgSociaty.SendMsg, SendMsg);
	}

	override public void OnDisableEx()
	{
		Messenger<MsgSociaty>.RemoveListener<string>(MsgSociaty.SendMsg, SendMsg);
	}

	private void Start()
	{
		// network event
		AddNetworkHandler(Protocols.ProtoID.CMD_GUILD_SENDMESSAGE_RSP, OnGuildSendMessageRsp);
		AddNetworkHandler(Protocols.ProtoID.CMD_GUILD_MESSAGELIST_RSP, OnGuildMessageListRsp);

		AddNetworkHandler(Protocols.ProtoID.CMD_GUILD_PAYUPDATETASKLIST_RSP, OnRefreshTaskListRsp);
		AddNetworkHandler(Protocols.ProtoID.CMD_GUILD_SUBMITTASK_RSP, OnGuildSubmitTaskRsp);
		AddNetworkHandler(Protocols.ProtoID.CMD_GUILD_GETTASKLIST_NTF, OnGuildTaskNtf);
	}

	#endregion

	#region task

	private void InitTaskLogic()
	{
		dailyTaskView.RefreshHandler = RefreshTaskListView;
		dailyTaskView.CommitHandler = CommitTaskAction;
	}

	private int CostPrice
	{
		// Read from ConstValueDB on every access, both for the balance check and for the price
		// shown in the task view.
		get { return ConstValueDB.Instance.GetConstByKey("SociatyTaskRefreshCost"); }
	}

	// click
	public void OnClickTask(UITabItem tabItem)
	{
		if (null == tabItem)
			return;

		tabSwitch.Select(tabItem);

		ShowDailyTask();
	}

	private void ShowDailyTask()
	{
		isInReset = false;

		// request new
		if (netDatas.DailyTaskData == null)
		{
			// With no cached task list, OnGuildTaskNtf draws the page when the list arrives.
			NetworkLogic.SendProto(new Protocols.GuildGetTaskListReq());
		}
		else
		{
			ShowDailyTaskView();
		}
	}

	// netowrk
	private void OnGuildTaskNtf(Protocols.Protocol proto)
	{
		// A null body is ignored; only a body with an OK code replaces the cached tasks.
		Protocols.GuildGetTaskListNtf ntf = proto.GetBody() as Protocols.GuildGetTaskListNtf;

		isInReset = false;

		// net
		if (ntf != null && ntf.ErrCode == Protocols.ErrorCode.OK)
		{
			// serialize
			netDatas.SerializeDailyTaskData(ntf.taskList);

			ShowDailyTaskView();
		}
		else if (ntf != null)
		{
			GlobalFunc.ShowNetworkError(ntf.ErrCode);
		}
	}

	private void ShowDailyTaskView()
	{
		// Only a page change hides the other views; redrawing the task page in place keeps it
		// visible.
		if (curPage != SociatyMsgBoardCtrl.MsgPage.Task)
		{
			HideAll();

			curPage = SociatyMsgBoardCtrl.MsgPage.Task;
		}

		dailyTaskView.ShowAndRefreshPage(netDatas.DailyTaskData, CostPrice);
	}


	private void RefreshTaskListView()
	{
		if (isInReset)
			return;

		int costTokenNum = CostPrice;

		// Refreshing is refused with a tip unless netDatas allows it. If the diamond check fails,
		// nothing is sent and isInReset stays false.
		if (netDatas.IsCanRefreshTask)
		{
			if (GlobalFunc.CheckIsTokenEnough(Protocols.RewardType.Diamond, costTokenNum))
			{
				isInReset = true;
				NetworkLogic.SendProto(new Protocols.GuildPayUpdateTaskListReq());
			}
		}
		else
		{
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("finishedAllQuestToRefresh"));
		}
	}

	private void OnRefreshTaskListRsp(Protocols.Protocol proto)
	{
		Protocols.GuildPayUpdateTaskListRsp rsp = proto.GetBody() as Protocols.GuildPayUpdateTaskListRsp;

		// Cleared before the result is checked, so a failed refresh can be tried again.
		isInReset = false;

		if (rsp != null && rsp.ErrCode == Protocols.ErrorCode.OK)
		{
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("RefreshSociatyQuestSuccess"));

			// Redraws from netDatas.DailyTaskData; this handler does not read the response body
			// beyond its error code.
			ShowDailyTaskView();
		}
		else if (rsp != null)
		{
			GlobalFunc.ShowNetworkError(rsp.ErrCode);
		}
	}

	// click
	private void CommitTaskAction(int taskId)
	{
		if (CurCommitTaskId != 0)
			return;

		CurCommitTaskId = taskId;
		Protocols.GuildSubmitTaskReq req = new Protocols.GuildSubmitTaskReq();
		req.TaskId = taskId;
		NetworkLogic.SendProto(req);
	}

	private void OnGuildSubmitTaskRsp(Protocols.Protocol proto)
	{
		Protocols.GuildSubmitTaskRsp rsp = proto.GetBody() as Protocols.GuildSubmitTaskRsp;

		if (rsp != null && rsp.ErrCode == Protocols.ErrorCode.OK)
		{
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SociatyDonateSuccess"));

			dailyTaskView.UpDataQuestItemState(CurCommitTaskId);
		}
		else if (rsp != null)
		{
			GlobalFunc.ShowNetworkError(rsp.ErrCode);
		}

		// Cleared after every response, including errors and null bodies, so the next commit is
		// accepted.
		CurCommitTaskId = 0;
	}

	#endregion

	#region msg

	// onclick
	public void OnClickMsg(UITabItem tabItem)
	{
		if (null == tabItem)
			return;

		tabSwitch.Select(tabItem);

		ShowMsgView();
	}

	public void ShowMsgView()
	{
		// request new
		if (refreshMsg)
		{
			// The flag drops as soon as the request is sent, so a visit before the response
			// arrives shows the cached list.
			NetworkLogic.SendProto(new Protocols.GuildMessageListReq(), true);
			refreshMsg = false;
		}
		else
		{
			ShowMsg();
		}
	}


	private void ShowMsg()
	{
		if (curPage != SociatyMsgBoardCtrl.MsgPage.Board)
		{
			HideAll();
		}
		// Showing the board also clears any pending commit id.
		CurCommitTaskId = 0;
		curPage = SociatyMsgBoardCtrl.MsgPage.Board;

		msgView.Show(netDatas.Messages);
	}

	// click
	private void SendMsg(string msg)
	{
		Protocols.SendGuildMessageReq req = new Protocols.SendGuildMessageReq();
		req.msg = msg;
		NetworkLogic.SendProto(req, true);
	}

	// network
	private void OnGuildSendMessageRsp(Protocols.Protocol msgentry)
	{
		// net
		Protocols.SendGuildMessageRsp rsp = NetworkLogic.ParseProtocol<Protocols.SendGuildMessageRsp>(msgentry);

		if (rsp.error == Protocols.ErrorCode.OK)
		{
			// The sent message is appended to the cache and shown without fetching the list again.
			netDatas.AppendMsg(rsp.msg);

			ShowMsg();
		}
		else
		{
			GlobalFunc.ShowNetworkError(rsp.error);
		}
	}

	private void OnGuildMessageListRsp(Protocols.Protocol msgentry)
	{
		// net
		Protocols.GuildMessageListRsp rsp = NetworkLogic.ParseProtocol<Protocols.GuildMessageListRsp>(msgentry);

		// serialize
		netDatas.SerializeMsg(rsp);

		// The list is cached and shown without checking an error code.
		ShowMsg();
	}

	#endregion

}
