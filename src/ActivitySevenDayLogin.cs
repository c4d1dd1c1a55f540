/*
 * Seven-day login activity panel that lays out reward cells from the detail data and shows the
 * reward items as 3D models once the background tween finishes. A successful put-reward response
 * only records the claimed index. The next seven-day detail notification for this activity then
 * redraws the cells, first showing the claimed item in the award view because an index is pending.
 * Closing the panel records whether the activity list needs refreshing and hides the model
 * display.
 */
using UnityEngine;
using System.Collections.Generic;
public class ActivitySevenDayLogin : ActivityItem
{
    public UI_RewardShow TemplateItem;
    public UIGrid RewardGrid;
    public UIScrollView ScrollView;
    public UILabel title;
    public UILabel desLab;
    public GameObject BgPart;

    private List<Protocols.SevenDayLoginRewardItem> rewards;
    private string SevenDayLoginDes = "SevenDayLoginDes";
    private List<UI_RewardShow> templates = new List<UI_RewardShow>();
    /// <summary>
    /// Index of a claimed reward waiting for the next detail notification; -1 means none is
    /// pending.
    /// </summary>
    private int m_currentitemindex = -1;
    [SerializeField]
    private Vector3 modelShowPos = new Vector3(6.4f, 7f, 7.15f);
    [SerializeField]
    private Vector3 modelShowRos = new Vector3(0, -180, 0);
    [SerializeField]
    private int cameraDeepth = 4;

    private ActivitySevenDayNetData SevendayNetData
    {
        get
        {
            return activityDetailInfo as ActivitySevenDayNetData;
        }
    }

    public int ActivityId
    {
        get
        {
            return activityId;
        }
    }

    private bool IsDrawFinished()
    {
        ActivitySevenDayNetData sevenDayNetdata = SevendayNetData;
        // Missing detail data counts as finished.
        if (null == sevenDayNetdata)
            return true;

        return sevenDayNetdata.IsDrawFinished;
    }


    protected override void InitItem()
    {
        // DoStart reads localData, so localData must already be set when InitItem runs.
        DoStart();
    }

    protected override void Show()
    {
        gameObject.SetActive(true);
        ActivitySevenDayNetData netData = SevendayNetData;
        if (null != netData)
        {
            ShowSevenDayLogin(netData.RewardItems);
            TweenControlTips.ShowTweenControl(BgPart, () =>
              {
                  Display3DModels(netData.RewardItems);
              });
        }
    }

    private void DoStart()
    {


        desLab.text = localData.Param1;
        title.text = localData.ActivityName;

        AddNetworkHandler(Protocols.ProtoID.CMD_ACTIVITY_PUTREWARD_RSP, new NetworkEventHandler(OnRewardClickRSP));
        AddNetworkHandler(Protocols.ProtoID.CMD_ACTIVITY_SEVENDAYLOGIN_DETAIL_NTF, new NetworkEventHandler(OnSevenDayLoginClickRSP));
    }

    public void HideSevenDayLoginDetail()
    {
        // Tells the hide path whether to refresh the activity list: true once all rewards are
        // drawn or when the data is missing.
        IsRefreshActivityList = IsDrawFinished();

        TweenControlTips.HideTweenControl(BgPart, Hide);

        ModelDisplayCtrl.Hide();
    }

    private void ShowSevenDayLogin(List<Protocols.SevenDayLoginRewardItem> reward)
    {
        rewards = reward;

        // With a pending claim, the award view shows that item first and redraws the cells in its
        // callback; the index is reset right after the call, not when the view closes.
        if (m_currentitemindex >= 0)
        {
			AwardItemController.Show(
				new List<Protocols.RewardItem>()
				{
					new Protocols.RewardItem()
					{
						type =Protocols.RewardType.Item,
						value = reward[m_currentitemindex].itemId,
						count = 1
					}
				}
			
			,UpdateSevenDayLoginDetail);

            m_currentitemindex = -1;
        }
        else
        {
            UpdateSevenDayLoginDetail();
        }
    }

    private void Display3DModels(List<Protocols.SevenDayLoginRewardItem> reward)
    {
        List<int> items = new List<int>();
        for (int i = 0; i < reward.Count; i++)
        {
            items.Add(reward[i].itemId);
        }

        ModelDisplayCtrl.DisplayClothes(items, cameraDeepth, modelShowPos, modelShowRos);
    }

    private void UpdateSevenDayLoginDetail()
    {
        ActivitySevenDayNetData activityNetData = SevendayNetData;

        // All cached cells are hidden first, then the first rewards.Count cells are reused or
        // instantiated and shown, so a shorter list leaves the extra cells hidden.
        for (int i = 0, j = templates.Count; i < j; ++i)
        {
            templates[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < rewards.Count; i++)
        {
            UI_RewardShow it = null;
			if (templates.Count > i)
            {
                it = templates[i];
            }
            else
            {
                it = Instantiate(TemplateItem) as UI_RewardShow;
                templates.Add(it);
            }

            ItemData item = ItemDB.Instance.GetItemById(rewards[i].itemId);


            it.index = i;
            it.activityId = activityId;
            it.enable = rewards[i].enable;
            it.isPut = rewards[i].isPut;
            it.DrawItemShow(item , it);
            // Marks the cell that equals the detail data's lastReward and passes Speacitydays
            // along with it.
            it.InitSpeciatyItem(activityNetData.IsSpeciatyItem(rewards[i]) , activityNetData.Speacitydays);
            RewardGrid.AddChild(it.transform);
            it.transform.localPosition = Vector3.zero;
            it.transform.localScale = TemplateItem.transform.localScale;
			it.gameObject.SetActive(true);
        }

        // Scroll position is reset before the grid repositions its children.
        ScrollView.ResetPosition();
        RewardGrid.Reposition();
    }

    private void OnRewardClickRSP(Protocols.Protocol proto)
    {
        Protocols.ActivityPutRewardRsp rsp = (Protocols.ActivityPutRewardRsp)proto.GetBody();
        if (rsp != null)
        {
            if (rsp.req.id == activityId && (uint)rsp.error == 0)
            {
                // Only records the index; nothing is shown until the detail notification arrives.
                m_currentitemindex = rsp.req.index;
            }
        }
    }

    private void OnSevenDayLoginClickRSP(Protocols.Protocol proto)
    {
        Protocols.SevenDayLoginDetailNtf rsp = (Protocols.SevenDayLoginDetailNtf)proto.GetBody();
        // Notifications for other activities are ignored.
        if (rsp.id == activityId)
        {
            ShowSevenDayLogin(rsp.rewards);
        }
    }
}
