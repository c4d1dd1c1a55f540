/*
 * Drives the mailbox screen: a wrapped list of brief mails, a detail view with reward slots,
 * claiming attachments over the network, and opening questionnaire links. ShowMailList must run
 * first, because it lazily builds the wrap helper and stores the shown and reserve lists.
 * ShowMailDetails then records MailID and refills rewards, and OnGetRewardClick and OnToWebClick
 * depend on both. The claim reply registered in Start arrives in OnGetRewardRSP. There the claimed
 * mail is dropped, a reserve mail is moved in, the reward popup is shown, and the hall tips are
 * updated.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

public class MailController : NetworkBehaviour
{
    /// <summary>
    /// The type is chosen by content: Questionnaire when contents hold both mailTypeSplitChar and
    /// SearchFlag, otherwise Common.
    /// </summary>
    enum MailType
    {
        Common = 0,
        Questionnaire = 1,
    }

    /// <summary>
    /// Limit at which ShowMailList shows the over-limit tip and the hall receives the full flag.
    /// </summary>
    public int MaxMailCount = 0;
    public GameObject MailLIst;
    public GameObject MailDetail;
    public UIWrapContent MailWrpContent;
    public Transform templeNullParent;
    public UIScrollView DetailMailScrollView;
    public UI_MailShow TemplateDetailMail;
    public UIGrid MailRewardGird;
    public UIScrollBar MailRewardBar;
    public UI_MailRewardShow TemplateMailReward;

    public UILabel SystemMailNumber;
    public UILabel MailDetailTitle;
    public UILabel MailDetailContent;
    public UILabel MailDetailSender;
    public UILabel MailDetailTime;
    public Transform[] MailDetailResources;

    private List<UI_MailShow> TemplatesMail = new List<UI_MailShow>();
    public int loopCount = 5;
    private WrapShowItemsInfo<UI_MailShow, MailBriefBody> mailWrapShowInfo;

    public List<MailBriefBody> ShowMails;
    /// <summary>
    /// Reserve mails; after a successful claim the last one is moved to the front of ShowMails.
    /// </summary>
    public List<MailBriefBody> OtherMails;

    /// <summary>
    /// Id of the mail whose detail view was opened last, used by the claim and questionnaire
    /// requests.
    /// </summary>
    private long MailID;
    private char mailTypeSplitChar = '|';
    private string SearchFlag = "&&&";
    /// <summary>
    /// Number of questionnaire mails in ShowMails, recounted after each claim reply.
    /// </summary>
    private int wenJuanCount;

    [HideInInspector] public UIHallCtrlVertical uiHallCtr;

    /// <summary>
    /// Rewards of the open mail, filled by _InitDetailRewardInfo and shown in the popup after a
    /// claim.
    /// </summary>
    private List<RewardItem> rewards = new List<RewardItem>();
    /// <summary>
    /// Character limits for the title, the contents and the sender shown in the detail view.
    /// </summary>
    private int MAIL_TITLE_LENGTH = 12;
    private int MAIL_CONTENDS_LENGTH = 100;
    private int MAIL_SENDER_LENGTH = 7;
    public GameObject ToWebUrl;
    public GameObject GetRewardBtn;
    private string  weburl = string.Empty;
    public float scrollValue = 0.1f;
    private bool isInited = false;


    /// <summary>
    /// Builds the wrap helper over TemplatesMail; each wrapped control opens ShowMailDetails when
    /// used and shows its mail data.
    /// </summary>
    void _InitWrapInfo()
    {
        mailWrapShowInfo = new WrapShowItemsInfo<UI_MailShow, MailBriefBody>(
                                TemplateDetailMail, loopCount, MailWrpContent, templeNullParent, TemplatesMail);
        mailWrapShowInfo.InitCallback = (ctrl, data) =>
                                {
                                   ctrl.ShowMailHandler = ShowMailDetails;
                                   ctrl.ShowDetailMail(data);
                                };
        isInited = true;
    }

	// Use this for initialization
	void Start () 
    {
        AddNetworkHandler(ProtoID.CMD_MAIL_DRAWATTACHER_RSP, new NetworkEventHandler(OnGetRewardRSP));
	}

    /// <summary>
    /// With fewer mails than loopCount, the list is sorted and the scroll view reset after a short
    /// delay. Otherwise the wrap content is re-run a number of times after 0.1 seconds.
    /// </summary>
    void ReopenMailList()
    {
        MailLIst.SetActive(true);
        MailDetail.SetActive(false);
        UpdateMailList(ShowMails,OtherMails);
        UI_CommonLogic.ShowWrapItems<UI_MailShow, MailBriefBody>(mailWrapShowInfo, ShowMails, true, false);
        if (ShowMails.Count < loopCount)
        {
            MailWrpContent.SortAlphabetically();
            Timer.RegSchedule(0.01f, DetailMailScrollView.ResetPosition);
        }
        else
        {
            Timer.RegSchedule(0.1f, () =>
            {
                // The division is done on integers before rounding: 12 mails with a loop count of
                // 5 give 12 / 5 = 2, plus 1, so 3 wrap passes.
                int endIndex = Mathf.RoundToInt((float)(ShowMails.Count / mailWrapShowInfo.WrapLoopCount)) + 1;
                for (int i = 0; i < endIndex; i++)
                {
                    mailWrapShowInfo.WrapItem.WrapContent();
                }
            });
        }
    } 

    /// <summary>
    /// Reply to a claim request. On success it removes the claimed mail, recounts questionnaires,
    /// refills from OtherMails and shows the rewards; on failure it shows the ReceiveFail tip.
    /// </summary>
    public void OnGetRewardRSP(Protocol proto)
    {
        wenJuanCount = 0;
        DrawMailAttacherRsp body = (DrawMailAttacherRsp)proto.GetBody();
        if (body.error == ErrorCode.Error_Success)
        {
            for (int i = 0; i < ShowMails.Count; i++)
            {
                if (ShowMails[i].mailItemId == MailID)
                {
                    ShowMails[i] = null;
                    ShowMails.Remove(ShowMails[i]);
                    break;
                }
            }
            for (int i = 0; i < ShowMails.Count; i++)
            {
                MailType mailType = (MailType)((ShowMails[i].contents.IndexOf(mailTypeSplitChar) > -1) &&
                                               (ShowMails[i].contents.IndexOf(SearchFlag) > -1) ? 1 : 0);
                if (mailType == MailType.Questionnaire)
                {
                    wenJuanCount = wenJuanCount + 1;
                }
            }
            // Takes the newest reserve entry from the end of OtherMails so the shown list is
            // refilled by one.
            if (OtherMails.Count > 0)
            {
                ShowMails.Insert(0, OtherMails[OtherMails.Count - 1]);
                OtherMails.RemoveAt(OtherMails.Count - 1);
            }

            if (rewards != null)
            {
                // Closing the award popup shows the success tip and rebuilds the list view.
                AwardItemController.Show(rewards, () =>
                     {
                         TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ReceiveSuccess"));
                         ReopenMailList();
                     }, true, 6, false);
            }
            // The mail tip is raised only while non-questionnaire mails remain; for example, 4
            // shown mails with 1 questionnaire still give 3.
            uiHallCtr.SetMailTips((ShowMails.Count - wenJuanCount) > 0, ShowMails.Count >= MaxMailCount);
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ReceiveFail"));
        }
    }

    /// <summary>
    /// Builds the wrap helper on first use, then stores both lists and shows the shown-mail count
    /// in SystemMailNumber.
    /// </summary>
    void UpdateMailList(List<MailBriefBody> showMails, List<MailBriefBody> othermails)
    {
        if (!isInited) _InitWrapInfo();
        ShowMails = showMails;
        OtherMails = othermails;
        if (showMails == null || showMails.Count == 0)
        {
            SystemMailNumber.gameObject.SetActive(false);
        }
        SystemMailNumber.gameObject.SetActive(showMails.Count > 0);
        SystemMailNumber.text = showMails.Count.ToString();
    }
    /// <summary>
    /// 显示邮件列表
    /// </summary>
    public void ShowMailList(List<MailBriefBody> showMails, List<MailBriefBody> othermails)
    {
        if (showMails.Count >= MaxMailCount)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MailOverstepLimit"));
        }
        UpdateMailList(showMails,othermails);
        UI_CommonLogic.ShowWrapItems<UI_MailShow, MailBriefBody>(mailWrapShowInfo, showMails, true, false);
        DetailMailScrollView.ResetPosition();
    }

    /// <summary>
    /// 显示邮件详情
    /// </summary>
    void ShowMailDetails(MailBriefBody mail)
    {
        // The title, contents and sender are cut to their limits, and the contents are shown with
        // a leading indent.
        MailDetailTitle.text = mail.mailTitle.Length > MAIL_TITLE_LENGTH ?
                               mail.mailTitle.Substring(0, MAIL_TITLE_LENGTH) : mail.mailTitle;
        MailDetailContent.text = mail.contents.Length > MAIL_CONTENDS_LENGTH ?
                                 string.Format("　　{0}",mail.contents.Substring(0, MAIL_CONTENDS_LENGTH)) : string.Format("　　{0}", mail.contents);

        MailDetailSender.text = mail.senderName.Length > MAIL_SENDER_LENGTH ?
                                mail.senderName.Substring(0, MAIL_SENDER_LENGTH) : mail.senderName;
        MailDetailTime.text = mail.time;
        MailID = mail.mailItemId;
        // Order matters here: the type setup may replace the content text, the slots are hidden
        // next, and rewards are cleared before the slots for this mail are refilled.
        _InitMailType(mail);
        _InitMailDetailObject();
        rewards.Clear();
        _InitDetailRewardInfo(mail);
        MailRewardGird.Reposition();
    }

    /// <summary>
    /// For a questionnaire the text before the first split character, with SearchFlag removed,
    /// becomes the body and the second part becomes weburl. The link button is shown in place of
    /// the claim button.
    /// </summary>
    void _InitMailType(MailBriefBody mail)
    {
        MailType mailType =(MailType)((mail.contents.IndexOf(mailTypeSplitChar) > -1) && (mail.contents.IndexOf(SearchFlag) > -1) ? 1 : 0);
        if (mailType == MailType.Questionnaire)
        {
            string[] str = mail.contents.Split(mailTypeSplitChar);
            if (str.Length >= 2)
            {
                str[0] = str[0].Replace(SearchFlag, string.Empty);
                MailDetailContent.text = str[0].Length > MAIL_CONTENDS_LENGTH ?
                                 string.Format("　　{0}", str[0].Substring(0, MAIL_CONTENDS_LENGTH)) : string.Format("　　{0}", str[0]);
               
                weburl = str[1];
            }
        }
        ToWebUrl.SetActive(mailType == MailType.Questionnaire);
        GetRewardBtn.SetActive(!(mailType == MailType.Questionnaire));
    }

    /// <summary>
    /// Switches to the detail view and hides every resource object and reward slot left over from
    /// the previous mail.
    /// </summary>
    void _InitMailDetailObject()
    {
        MailLIst.SetActive(false);
        MailDetail.SetActive(true);
        for (int i = 0; i < MailDetailResources.Length && i < MailDetailResources.Length; ++i)
        {
            MailDetailResources[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < MailRewardGird.transform.childCount; ++i)
        {
            MailRewardGird.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void _InitDetailRewardInfo(MailBriefBody mail)
    {
        if (mail.attacher != null)
        {
            // Resources are placed after the game items: with 2 items and 3 resources, items use
            // slots 0 and 1 and resources use slots 2 to 4.
            int gameItemCount = mail.attacher.gameItems != null ? mail.attacher.gameItems.Length : 0;
            if (mail.attacher.gameItems != null)
            {
                List<MailAttacherGameItemBody> tempList = SortItem(mail.attacher.gameItems);
                for (int i = 0; i < gameItemCount; ++i)
                {
                    var show = GetRewardShow(i);
                    var reward = new RewardItem { type = RewardType.Item, value = tempList[i].gameItemId, count = tempList[i].amount };
                    show.ItemShow(reward);
                    rewards.Add(reward);
                }
            }
            if (mail.attacher.resources != null)
            {
                for (int i = 0; i < mail.attacher.resources.Length; ++i)
                {
                    RewardType type = RewardType.PKPoint;
                    try
                    {
                        // A resource type name with no matching RewardType is logged and falls
                        // back to PKPoint.
                        type = (RewardType)System.Enum.Parse(typeof(RewardType), mail.attacher.resources[i].type);
                    }
                    catch (System.Exception)
                    {
                        Logger.LogError(string.Format("Cannot Convert string ‘{0}’ to RewardType", mail.attacher.resources[i].type));
                    }
                    

                    var show = GetRewardShow(i+gameItemCount);
                    // A resource reward carries its amount as the value with a count of 1, while
                    // an item reward carries the item id as the value and the amount as its count.
                    RewardItem reward = new RewardItem { type = type, value = mail.attacher.resources[i].amount, count =1 };
                    show.ItemShow(reward);
                    rewards.Add(reward);
                }
            }
        }

        if (MailRewardGird)
        {
            MailRewardGird.Reposition();
        }

        if (MailRewardBar)
        {
            MailRewardBar.value = 0;
        }            
    }
    /// <summary>
    /// 获取或新建赠送的物品个体对象
    /// </summary>
    UI_MailRewardShow GetRewardShow(int index)
    {
        UI_MailRewardShow ret = null;
        if (MailRewardGird.transform.childCount > index)
        {
            ret = MailRewardGird.transform.GetChild(index).GetComponent<UI_MailRewardShow>();
        }
        if (ret == null)
        {
            ret = Instantiate(TemplateMailReward) as UI_MailRewardShow;
            ret.Init();
            MailRewardGird.AddChild(ret.transform);
        }          
        GlobalFunc.ResetTransform(ret.transform);
        return ret;
    }
    /// <summary>
    /// 对物品列表进行排序
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    List<MailAttacherGameItemBody> SortItem(MailAttacherGameItemBody[] items)
    {
        List<MailAttacherGameItemBody> tempList = new List<MailAttacherGameItemBody>(items);
        tempList.Sort(ItemCompare);
        return tempList;
    }

    /// <summary>
    /// Items whose type value is 100 or above sort after those below 100. All other pairs, and ids
    /// unknown to ItemDB, compare equal, so their relative order is not fixed by List.Sort.
    /// </summary>
    int ItemCompare(MailAttacherGameItemBody m, MailAttacherGameItemBody n)
    {
        var item1 = ItemDB.Instance.GetItemById(m.gameItemId);
        var item2 = ItemDB.Instance.GetItemById(n.gameItemId);
        if (item1 != null && item2 != null)
        {
            if (((int)item1.type >= 100) && ((int)item2.type < 100)) return 1;
            else if (((int)item1.type < 100) && ((int)item2.type >= 100)) return -1;
        }
        return 0;
    }

    public void OnToWebClick()
    {
        if (!string.IsNullOrEmpty(weburl))
        {
            OpenQuestionnaireReq body = new OpenQuestionnaireReq();
            body.QuestionnaireId = this.MailID;
            NetworkLogic.SendProto(body, false);
            string webUrl = (weburl.Contains("http://") || weburl.Contains("https://")) ? weburl : string.Format("http://{0}", weburl);
            Application.OpenURL(webUrl);
        }
    }

    /// <summary>
    /// Sends the claim request for the open mail; the result comes back in OnGetRewardRSP.
    /// </summary>
    public void OnGetRewardClick()
    {
        ManagerIdentityBody managerId = new ManagerIdentityBody();
        managerId.gameId = 1;
        managerId.zoneId = 1;
        DrawMailAttacherReq body = new DrawMailAttacherReq();
        body.managerId = managerId;
        body.mailItemId = this.MailID;
        NetworkLogic.SendProto(body, false);
    }



    /// <summary>
    /// Returns from the detail view to the list without rebuilding it.
    /// </summary>
    public void OnClickDetailsMake()
    {
        MailLIst.SetActive(true);
        MailDetail.SetActive(false);
    }
	public void OnClickBack()
	{
		SceneManager.Instance.ShowScene(GameScene.Hall);
	}

    public void OnClickFriendMail()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("StayTuned"));
    }
}
