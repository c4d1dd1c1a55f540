/*
 * Runs the lucky-cat draw panel. It shows the current grade's diamond cost and the draws left,
 * sends a draw request when the player can afford it, and on the reply updates the local diamond
 * balance, plays a two-second effect and shows the reward. It also keeps a queue of other players'
 * draw posts for LoopContent to show as feed rows. The queue is filled from server list replies,
 * from the last good list, or from a local table. A repeating timer set in Show moves the scroll
 * bar so rows recycle, and both close paths remove it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// 招财猫大回馈活动
/// </summary>
public class ActivityPlutusCatCtrl : ActivityItem
{
    public static ActivityPlutusCatCtrl Instance;

    [SerializeField]
    private UILabel NowDiamondNumLab;
    [SerializeField]
    private UISprite OudaBtn;
    [SerializeField]
    private UILabel RemainNumLab;
    [SerializeField]
    private UILabel ConsumeNumLab;
    [SerializeField]
    private UITexture ShuZhiJunIcon;
    [SerializeField]
    private UIScrollView PlutusCatItemScrolView;
    [SerializeField]
    private UIGrid PlutusCatItemGrid;
    [SerializeField]
    private UIPanel PlutusCatItemScrolPanel;
    [SerializeField]
    private UIScrollBar PlutusCatItemScrollBar;
    [SerializeField]
    private ActivityPlutusCatItem activityPlutusCatItem;
    [SerializeField]
    private UILabel NoTimesTips;

    [SerializeField] 
    private GameObject ClickMask;
    [SerializeField] 
    private GameObject EffectODa;

    private Camera effectCam;

    private const string btn1 = "Button52X52（320X50）";
    private const string btn2 = "Button52X52（320X50）02";
    /// <summary>
    /// Cat icon textures: shuzhi is the resting picture, and shuzhi2 is swapped in during the draw
    /// effect and swapped back when the award callback runs.
    /// </summary>
    private const string shuzhi = "newshuzhijun";
    private const string shuzhi2 = "newshuzhijun2";
    
    /// <summary>
    /// Records each texture name loaded here so OnDestroy can unload them together.
    /// </summary>
    private AssetNameCache assetCache = new AssetNameCache();

    [SerializeField]
    public PlutusCatPost myPlutusCatData = new PlutusCatPost() { RoleName = string.Empty };
    [SerializeField]
    public Queue<PlutusCatPost> activityPlutusCatCashListDatas = new Queue<PlutusCatPost>();
   
    private List<PlutusCatPost> plutusCatPostCashList;
    /// <summary>
    /// The last server list that had 20 or more posts, replayed when a later reply is short or
    /// fails.
    /// </summary>
    private List<PlutusCatPost> lastPlutusCatPostCashList;
    private ActivityPlutusCatDB localPlusCatDb;
  
    private float RefreshSpeed = 2f;

    private float ShowTime;
    private Timer.TimerHandler timerHandler;
    
    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
        assetCache.UnloadAll();
    }

    /// <summary>
    /// Null when activityDetailInfo is null or not the lucky-cat type, which makes CurGradeId 0.
    /// </summary>
    private ActivityPlutusCatDetailInfo netDetailInfo
    {
        get
        {
            return activityDetailInfo as ActivityPlutusCatDetailInfo;
        }
    }

    
    /// <summary>
    /// Posts with the main actor's name are dropped, so the player's own draws reach the feed only
    /// through myPlutusCatData.
    /// </summary>
    public void AddNumPlutusCatPost(PlutusCatPost plutusCatPost)
    {
        if (plutusCatPost.RoleName != GameMainController.Instance.MainActorAttr.Name)
        {
            activityPlutusCatCashListDatas.Enqueue(plutusCatPost);
        }
    }

    /// <summary>
    /// Queue.Dequeue throws InvalidOperationException when the queue is empty, so callers check
    /// Count first.
    /// </summary>
    public PlutusCatPost ShowNumPlutusCatPost()
    {
        return activityPlutusCatCashListDatas.Dequeue();
    }

    /// <summary>
    /// One-based grade of the next draw; 0 means there is no detail info, which Show and
    /// OnDrawItemClick treat as no draws left.
    /// </summary>
    private int CurGradeId
    {
        get
        {
            if (netDetailInfo == null)
            {
                return 0;
            }

            return netDetailInfo.CurPlutusCatGrade;
        }
    }

    /// <summary>
    /// Takes a one-based grade and reads the cost from entry id-1; remaining draws count this grade
    /// and every later one. With 5 grades and id 3 it shows entry 2's cost and 3 remaining.
    /// </summary>
    public void UpdateNumLabShow(int id)
    {
        ConsumeNumLab.gameObject.SetActive(true);
        NoTimesTips.gameObject.SetActive(false);
        ConsumeNumLab.text = string.Format(GameConstDB.Instance.GetConstByKey("PlutusCatConsume"), localPlusCatDb.ActivityPlutusCatDatas[id-1].ConsumeDiamond);
        RemainNumLab.text = string.Format(GameConstDB.Instance.GetConstByKey("PlutusCatRemainTimes"), localPlusCatDb.ActivityPlutusCatDatas.Count - (id - 1));
        NowDiamondNumLab.text = GameMainController.Instance.MainActorAttr.Diamond.ToString();
        OudaBtn.spriteName = btn1;
    }

    public void NoRemainTimesUISet()
    {
        ConsumeNumLab.gameObject.SetActive(false);
        NoTimesTips.gameObject.SetActive(true);
        NoTimesTips.text = GameConstDB.Instance.GetConstByKey("PlutusCatNoTimes");
        RemainNumLab.text = string.Format(GameConstDB.Instance.GetConstByKey("PlutusCatRemainTimes"), 0);
        NowDiamondNumLab.text = GameMainController.Instance.MainActorAttr.Diamond.ToString();
        OudaBtn.spriteName = btn2;
    }

    protected override void InitItem() 
    {
        localPlusCatDb = DatabaseMgr.GetGameDB<ActivityPlutusCatDB>(false);
    }

    protected override void Show() 
    {
        TweenControlTips.ShowTweenControl(this.gameObject);
        // A grade can be drawn only when it lies between 1 and the table size; grade 0, or grade 6
        // with 5 entries, shows the exhausted view.
        if (localPlusCatDb.ActivityPlutusCatDatas.Count >= CurGradeId && CurGradeId > 0)
        {
            UpdateNumLabShow(CurGradeId);
        }
        else
        {
            NoRemainTimesUISet();
        }
        // Three list requests go out, and each reply passes separately through
        // OnActivityplutusCatListRsp, so several lists can be queued.
        SendActivityPlutsCatListReq();
        SendActivityPlutsCatListReq();
        SendActivityPlutsCatListReq();
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_PLUTUSCATGIFT_RSP, OnActivityPlutusCatGiftRsp);
        AddNetworkHandler(ProtoID.CMD_ACTIVITY_PLUTUSCATLIST_RSP, OnActivityplutusCatListRsp);
        // The timer's third argument is the frame time at this moment times RefreshSpeed, about
        // 0.0167 × 2 ≈ 0.033 at 60 frames per second, so it depends on the frame rate when the
        // panel opens.
        timerHandler = Timer.RegSchedule(0, -1, Time.deltaTime * RefreshSpeed, delegate() { DisplayPlutusCatUserInfo(); });

        EffectODa.SetActive(false);
        ClickMask.SetActive(false);
    }
    
    private void OnActivityPlutusCatGiftRsp(Protocol proto)
    {
        ActivityPlutusCatGiftRsp body = proto.GetBody() as ActivityPlutusCatGiftRsp;
        if (body != null && body.ErrorCode == 0 && body.id == activityId)
        {
            // The mask blocks input until EffectShowTime clears it about two seconds later.
            ClickMask.SetActive(true);
            EffectODa.SetActive(true);
            StartCoroutine(EffectShowTime(body.RewardDiamond));
            // The balance is updated locally: the reward is added and the cost of the grade just
            // drawn is taken off. A cost of 100 and a reward of 150 leave the player 50 up.
            GameMainController.Instance.MainActorAttr.Diamond += body.RewardDiamond;
            GameMainController.Instance.MainActorAttr.Diamond -= localPlusCatDb.GetActivityPlutusCatItem(body.CurPlutusCatGrade).ConsumeDiamond;
            // The reply's CurPlutusCatGrade is the grade just drawn, so grade+1 is shown while the
            // table has more entries; drawing grade 5 of 5 switches to the exhausted view.
            if (localPlusCatDb.ActivityPlutusCatDatas.Count > body.CurPlutusCatGrade)
            {
                UpdateNumLabShow(body.CurPlutusCatGrade + 1);
            }
            else
            {
                NoRemainTimesUISet();
            }
            myPlutusCatData.RoleName = GameMainController.Instance.MainActorAttr.Name;
            myPlutusCatData.ConsumeDiamond = localPlusCatDb.GetActivityPlutusCatItem(body.CurPlutusCatGrade).ConsumeDiamond;
            myPlutusCatData.RewardDiamond = body.RewardDiamond;
        }
    }

    private void ShowAward(int RewardDiamondNum,Action actionFunc)
    {
        List<RewardItem> rwds = new List<RewardItem>();
        rwds.Add(new RewardItem() { count = 1, type = RewardType.Diamond, value = RewardDiamondNum});
        AwardItemController.Show(rwds,actionFunc,true);
    }

    /// <summary>
    /// Does nothing when no grade can be drawn. With too few diamonds it shows a yes/no tip with
    /// OnToChargeClick as its callback and sends nothing.
    /// </summary>
    public void OnDrawItemClick()
    {
        if (localPlusCatDb.ActivityPlutusCatDatas.Count >= CurGradeId && CurGradeId > 0)
        {
            if (localPlusCatDb.GetActivityPlutusCatItem(CurGradeId).ConsumeDiamond <= GameMainController.Instance.MainActorAttr.Diamond)
            {
                ActivityPlutusCatGiftReq req = new ActivityPlutusCatGiftReq();
                req.id = activityId;
                req.CurPlutusCatGrade = CurGradeId;
                NetworkLogic.SendProto(req);
            }
            else
            {
                TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("NotEnoughDiamondsBuy"), OnToChargeClick);
            }
        }
    }

    /// <summary>
    /// Removes the scroll timer and passes UIPayCtrl.ShowPayInfoPanel to the hide tween.
    /// </summary>
    public void OnToChargeClick()
    {
        timerHandler.RemoveTimer();
        TweenControlTips.HideTweenControl(this.gameObject, UIPayCtrl.ShowPayInfoPanel);
    }

    public void OnHideClick()
    {
        timerHandler.RemoveTimer();
        Hide();
    }
    public void SendActivityPlutsCatListReq()
    {
        ActivityPlutusCatPostListReq req = new ActivityPlutusCatPostListReq();
        req.id = activityId;
        NetworkLogic.SendProto(req);
    }
    private void OnActivityplutusCatListRsp(Protocol proto)
    {
        ActivityPlutusCatPostListRsp body = proto.GetBody() as ActivityPlutusCatPostListRsp;
        // Only a list of 20 or more posts is used and remembered; a short, null or failed reply,
        // or one for another activity, falls back to UpdateDisplayFailureData.
        if (body != null && body.ErrCode == 0 && body.id == activityId)
        {
            plutusCatPostCashList = body.PostList;
            if (plutusCatPostCashList != null && plutusCatPostCashList.Count > 19)
            {
                GetServerDataToQueue(plutusCatPostCashList);
                lastPlutusCatPostCashList = plutusCatPostCashList;
            }
            else
            {
                UpdateDisplayFailureData();
            }
        }
        else
        {
            UpdateDisplayFailureData();
        }
    }

    //Update the old data or false data to display       
    private void UpdateDisplayFailureData()
    {
        // The same last list may be queued again on every failure, so its posts can repeat in the
        // feed.
        if (lastPlutusCatPostCashList != null)
        {
            GetServerDataToQueue(lastPlutusCatPostCashList);
        }
        else
        {
            GetFalseDataToQueue();
        }
    }

    //Get false data to display
    private void GetFalseDataToQueue()
    {
        // The 70-entry cap is checked once before adding, so the queue can grow past it; 70 queued
        // plus a 25-entry table gives 95.
        if (activityPlutusCatCashListDatas.Count <= 70)
        {
            for (int i = 0; i < SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.ActivityPlutusCatFalseDatas.Count; i++)
            {
                PlutusCatPost falsepost = new PlutusCatPost();
                ActivityPlutusCatFalseData plutusCatFalseData = SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.GetActivityPlutusCatFalseDateItem(i + 1);
                falsepost.RoleName = plutusCatFalseData.Name;
                falsepost.ConsumeDiamond = plutusCatFalseData.ConsumeDiamond;
                falsepost.RewardDiamond = plutusCatFalseData.RewardDiamond;
                AddNumPlutusCatPost(falsepost);
            }
        }
    }
    //Get server data to display
    private void GetServerDataToQueue(List<PlutusCatPost> plutuCatPost)
    {
        if (activityPlutusCatCashListDatas.Count <= 70)
        {
            foreach (PlutusCatPost plctp in plutuCatPost)
            {
                AddNumPlutusCatPost(plctp);
            }
        }
    }

    private void DisplayPlutusCatUserInfo()
    {
        // Each tick moves the scroll bar by 0.01, which shifts the wrap content so its rows
        // recycle and pull new posts.
        PlutusCatItemScrollBar.value += 0.01f;
    }

    /// <summary>
    /// After one second the icon switches to shuzhi2. After another second the mask is lifted and
    /// the award window opens with SomeActionFunc as its callback.
    /// </summary>
    IEnumerator EffectShowTime(int number)
    {
        yield return new WaitForSeconds(1f);
        if (ShuZhiJunIcon)
        {
            Texture tex = ResourceMgr.LoadAsset<Texture>(AssetManage.AssetType.Texture, shuzhi2);
            assetCache.Cache(AssetManage.AssetType.Texture, shuzhi2);

            if (tex)
            {
                ShuZhiJunIcon.mainTexture = tex;
            }
            else
            {
                Logger.LogError("[LOAD RES FAILED] name is newshuzhijun2");
            }
        }

        yield return new WaitForSeconds(1f);
        ClickMask.SetActive(false);
        ShowAward(number,SomeActionFunc);
    }

    /// <summary>
    /// Hides EffectODa and puts the resting shuzhi texture back on the icon.
    /// </summary>
    private void SomeActionFunc()
    {
        EffectODa.SetActive(false);
        if (ShuZhiJunIcon)
        {
            Texture tex1 = ResourceMgr.LoadAsset<Texture>(AssetManage.AssetType.Texture, shuzhi);
            assetCache.Cache(AssetManage.AssetType.Texture, shuzhi);

            if (tex1)
            {
                ShuZhiJunIcon.mainTexture = tex1;
            }
            else
            {
                Logger.LogError("[LOAD RES FAILED] name is newshuzhijun");
            }
        }
    }
}
