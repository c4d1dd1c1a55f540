/*
 * Shows a list of rewards one at a time in a single shared popup that is loaded from the
 * "AwardItem" prefab on first use and kept in mCtrl. The static Show copies the caller's list and
 * sets camera depth, background and the double marker. Gift packs flagged for direct opening are
 * first sent to the server, and the popup waits for every response, merges the returned awards and
 * drops the packs. Each click tweens the panel out, then OnFinish either shows the next reward or
 * runs the finish callback and hides the popup after 0.2 seconds. The class can also run as an
 * ITask, using Rewards and OnFinishHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;

/// <summary>
/// 此组件需激活关闭调用
/// </summary>
public class AwardItemController : NetworkBehaviour, ITask
{
    public UISprite Icon;
    public UILabel Count;
    public UILabel Name;
    public UILabel Describe;
    public UITexture Background;
    public UIGrid StarGrid;
    public UISprite[] Stars;
    public GameObject DoubleMarking;//双倍标记
    /// <summary>
    /// SetAwardGrade reads indexes 0 to 3, so this list needs at least four texture names.
    /// </summary>
    public List<string> BGNames = new List<string>();

    private float TweenTime = 0.25f;//应策划要求，缩放时间设定为0.25
    [SerializeField]
    private Camera uiCamera;
    /// <summary>
    /// Items whose level is above this value play Trigger25 in RewardSound; for example, level 3
    /// against the default 2. Every other reward plays Trigger24.
    /// </summary>
    public int NubItemLevel = 2;
    /// <summary>
    /// Set false on the first click and reset in Show, so further clicks during the hide tween
    /// cannot start a second OnFinish and skip a reward.
    /// </summary>
    private bool canHandleClick = true;
    /// <summary>
    /// Records the prefab and each background texture loaded here; OnDestroy unloads them all.
    /// </summary>
    AssetNameCache assetCache = new AssetNameCache();
    /// <summary>
    /// Filled in Awake; GetAwardInfoByType searches it for the display name and star level of each
    /// non-item reward type.
    /// </summary>
    public List<AwardInfo> AwardInfos;//奖励图标显示配置表 

    //直接打开背包物品礼包
    private List<int> directGifts = new List<int>();
    //是否初始化背景，默认显示
    public bool IsShowBg = true;
    #region Task Instruction

    public List<RewardItem> Rewards;
    public System.Action OnFinishHandler;

    /// <summary>
    /// False while a run started by StartTask is showing; set true just before OnFinishHandler is
    /// invoked.
    /// </summary>
    public bool IsDone { get; private set; }

    public static string TemplateName = "AwardItem";
    void ITask.StartTask()
    {
        IsDone = false;
        // Applies IsShowBg to the background of the shared instance in mCtrl, then shows Rewards
        // directly, without the direct-gift check that InitAward makes.
        mCtrl.bGsprite.SetActive(IsShowBg);
        ShowAward(Rewards, () =>
        {
            IsDone = true;
            GlobalFunc.InvokeCallback(OnFinishHandler);
        });
    }

    /// <summary>
    /// Only logs a warning; the task cannot be finished early.
    /// </summary>
    void ITask.DoneAtOnce()
    {
        Logger.LogWarning("Not Implemented Method.");
    }

    #endregion

    private void Awake()
    {
        AwardInfos = new List<AwardInfo>();
        // This entry sets no type, so it matches the default value of RewardType.
        AwardInfos.Add(new AwardInfo { level=1,name=GameConstDB.Instance.GetConstByKey("Gold")});//金币
        AwardInfos.Add(new AwardInfo { type=RewardType.Diamond,level=3,name=GameConstDB.Instance.GetConstByKey("Diamond")});//钻石
        AwardInfos.Add(new AwardInfo { type=RewardType.Exp, level=3, name=GameConstDB.Instance.GetConstByKey("Exp")});//经验
        AwardInfos.Add(new AwardInfo { type=RewardType.PKPoint, level=3, name=GameConstDB.Instance.GetConstByKey("PKToken")});//PK币
        AwardInfos.Add(new AwardInfo { type=RewardType.Stamina, level=1, name=GameConstDB.Instance.GetConstByKey("Stamina")});//体力
        AwardInfos.Add(new AwardInfo { type=RewardType.Crown, level=3, name=GameConstDB.Instance.GetConstByKey("Crown")});//贡献度
        AwardInfos.Add(new AwardInfo { type=RewardType.FourClove, level=3, name=GameConstDB.Instance.GetConstByKey("FourLeafClover")});//四叶草
        AwardInfos.Add(new AwardInfo { type=RewardType.FourCloveFragment, level=1, name=GameConstDB.Instance.GetConstByKey("FourLeafCloverfragments")});//四叶草碎片
        AwardInfos.Add(new AwardInfo { type=RewardType.GuildToken, level=3, name=GameConstDB.Instance.GetConstByKey("GuildToken")});//公会贡献
        AwardInfos.Add(new AwardInfo { type=RewardType.GuildStone, level=1, name=GameConstDB.Instance.GetConstByKey("GuildStone")});//公会建设度
        AwardInfos.Add(new AwardInfo { type=RewardType.SunStone, level=3, name=GameConstDB.Instance.GetConstByKey("SunStone")});//日晶石
        AwardInfos.Add(new AwardInfo { type=RewardType.MoonStone, level=3, name=GameConstDB.Instance.GetConstByKey("MoonStone")});//月晶石
        AwardInfos.Add(new AwardInfo { type=RewardType.StarStone, level=3, name=GameConstDB.Instance.GetConstByKey("StarStone")});//星辰晶石

        //默认隐藏 新获得的标记
        NewGetIcon.SetActive(false);
    }

    // 根据货币类型获取对应的显示图标
    private AwardInfo GetAwardInfoByType(RewardType type)
    {
        // Returns the first matching entry, or null for a type that has no entry; Show checks for
        // null.
        return AwardInfos.Find(m => m.type == type);
    }

    /// <summary>
    /// The one shared popup instance, created lazily by Show or GetAwardCtrl.
    /// </summary>
    private static AwardItemController mCtrl;

    /// <summary>
    /// Delay in seconds between showing a reward and starting its grade effects.
    /// </summary>
    public float duration;

    public static void Show(IList<RewardItem> rewards, System.Action onFinish = null
        , bool isShowBg = true, int camDepth = 6, bool isShowDouble = false)
    {
        if (mCtrl == null)
        {
            mCtrl = ResourceMgr.LoadAsset<AwardItemController>(AssetManage.AssetType.Prefab, TemplateName);
            if (mCtrl != null)
            {
                mCtrl.assetCache.Cache(AssetManage.AssetType.Prefab, TemplateName);
                // Keeps the prefab's own atlas so currency icons can switch back to it after an
                // item reward has swapped Icon to that item's atlas.
                mCtrl.defaultAtlas = mCtrl.Icon.atlas;
            }
        }

        if (mCtrl.uiCamera.depth != camDepth)
        {
            mCtrl.uiCamera.depth = camDepth;
            // When the depth changes the popup is deactivated here; HidAllUi turns it back on in
            // InitAward.
            mCtrl.gameObject.SetActive(false);
        }

        mCtrl.bGsprite.SetActive(isShowBg);
        if (mCtrl.DoubleMarking != null)
        {
            mCtrl.DoubleMarking.SetActive(isShowDouble);
        }

        // Works on a copy, so adding gift contents and removing opened packs leaves the caller's
        // list unchanged.
        mCtrl.InitAward(new List<RewardItem>(rewards), onFinish);
    }

    private void InitAward(List<RewardItem> rewards, System.Action onFinish)
    {
        mOnFinish = onFinish;
        mRewards = rewards;

        // 奖励展示之前隐藏所有相关UI，目前年度型号只需要隐藏关闭Tips按钮，后面可以统一在这个方法里面处理
        HidAllUi();

        // 如果有直接开启的礼包，就延后展示直到礼包奖励完毕
        if (JudgeDirectGift(rewards))
        {

            // Display waits until OnGiftPackOpenRsp has received every pending response.
            return;
        }

        ShowAward(mRewards, mOnFinish);
    }

    private void ShowAward(List<RewardItem> rewards, System.Action onFinish)
    {
        if (timerHandler != null)
        {
            // Cancels a hide still pending from the previous run, so it cannot deactivate the
            // popup while new rewards are shown.
            timerHandler.RemoveTimer();
            timerHandler = null;
        }
        mOnFinish = onFinish;
        mRewards = rewards;
        mShowIndex = 0;
        if (rewards != null && 0 < rewards.Count)
        {
            if(mShowIndex < rewards.Count)
            {
                // Starts from zero scale so the show tween grows the panel from nothing.
                TweenScaleObject.transform.localScale = Vector3.zero;
                TweenControlTips.ShowTweenControl(TweenScaleObject);

                Show(rewards[mShowIndex]);
            }
        }
        else
        {
            // With a null or empty list, OnFinish runs the callback at once and schedules the
            // hide, so AwardStartShow below is broadcast after the callback.
            OnFinish();
        }
        Messenger<MsgGlobal>.Broadcast(MsgGlobal.AwardStartShow);
    }

    private int mShowIndex;
    private System.Action mOnFinish;
    private List<RewardItem> mRewards;
    private UIAtlas defaultAtlas;

    private Timer.TimerHandler timerHandler;
    [SerializeField]
    private GameObject bGsprite;//背景组件
    [SerializeField]
    private GameObject TweenScaleObject;//弹出替换的组件
    [SerializeField]
    private GameObject[] Effects;
    [SerializeField]
    private GameObject CloseEffects; //鼠标左键关闭奖励界面时对应的特效
    [SerializeField]
    private GameObject NewGetIcon;//新获得物品标志

    private void Show(RewardItem reward)
    {
        canHandleClick = true;

        RewardSound(reward);
        string iconName = string.Empty;
        string tips = string.Empty;
        string Awardname = string.Empty;
        int starLevel = 0;

        NewGetIcon.SetActive(false); // 先每次显示前隐藏

        // 道具显示设置
        if (reward.type != RewardType.Item)
        {
            // 货币类型处理
            AwardInfo awardInfo = GetAwardInfoByType(reward.type);
            // A currency type with no entry keeps an empty name and tips and zero stars.
            if(awardInfo != null)
            {
                    reward.value = Mathf.Max(1, reward.value);
                    reward.count = Mathf.Max(1, reward.count);
                    starLevel = awardInfo.level;
                    // Uses the total; for example, value 50 and count 2 show 100 with the type's
                    // name. Both values are first raised to at least 1.
                    tips = string.Format(GameConstDB.Instance.GetConstByKey("AwardSpecialDes"), reward.value*reward.count, awardInfo.name);
                    Awardname = (reward.value * reward.count) + awardInfo.name;
            }
            	
            // 因为货币类型使用的是随机图片，所以此处需要改变图片使用的图集
            if (Icon)
            {
                Icon.atlas = defaultAtlas;
            }

            // 获取货币类型对应的图片名称
            iconName = UiInfoDB.Instance.GetTokenDisPlayIcon(reward.type);
        }
        else
        {
            // An unknown item id leaves the name, tips and icon name empty, and Icon keeps its
            // current atlas.
            ItemData item = ItemDB.Instance.GetItemById(reward.value);
            if (item != null)
            {
                // Marks items whose id is in the game's updated-item list as newly obtained.
                if (GameMainController.Instance.UpdateItemIdList.Contains(reward.value))
                {
                    NewGetIcon.SetActive(true);
                }

                if (Icon)
                {
                    Icon.atlas = item.atlas;
                }

                iconName = item.icoName;
                tips = item.tips;
                starLevel = item.level;
                Awardname = item.name;
            }
        }

        if (Name)
        {
            Name.text = Awardname;
        }

        if (Icon)
        {
            Icon.spriteName = iconName;
            Icon.MakePixelPerfect();
        }

        if (Count)
        {
            // Only items with a count above 1 show a count, for example "x 3"; a currency total is
            // already part of its name.
            if (reward.type != RewardType.Item || reward.count<=1)
                Count.text = null;
            else
                Count.text = string.Format("x {0}", reward.count.ToString());
        }

        if (Describe)
        {
            Describe.text = tips;
        }

        SetAwardGrade(starLevel);
    }

    /// <summary>
    /// 设置奖品星级
    /// </summary>
    /// <param name="starlevel"></param>
    private void SetAwardGrade(int starlevel)
    {
        string backTexture = string.Empty;
        List<GameObject> curreEffects = new List<GameObject>();
        curreEffects.Clear();

        // Stars 3 to 4 use background 1 and effect 1, star 5 uses background 2 and effect 2, and
        // above 5 uses background 3 and effect 2. Everything else, including 0 and negative
        // values, uses background 0 with effects 0 and 3, so Effects needs at least four entries.
        if (starlevel == 3 || starlevel == 4)
        {
            backTexture = BGNames[1];
            curreEffects.Add(Effects[1]);
        }
        else if (starlevel == 5)
        {
            backTexture = BGNames[2];
            curreEffects.Add(Effects[2]);
        }
        else if (starlevel > 5)
        {
            backTexture = BGNames[3];
            curreEffects.Add(Effects[2]);
        }
        else
        {
            backTexture = BGNames[0];
            curreEffects.Add(Effects[0]);
            curreEffects.Add(Effects[3]);
        }

        Texture2D background = ResourceMgr.LoadAsset<Texture2D>(AssetManage.AssetType.Texture, backTexture);
        assetCache.Cache(AssetManage.AssetType.Texture, backTexture);
        // If the texture fails to load, the previous background stays.
        if (background)
        {
            Background.mainTexture = background;
        }

        GlobalFunc.ShowStar(starlevel, StarGrid, Stars, "yinghua", "yinghua_best");

        // Every effect is switched off now and only the chosen ones are switched back on after
        // duration seconds.
        for (int i = 0; i < Effects.Length; ++i)
        {
            Effects[i].gameObject.SetActive(false);
        }

        Timer.RegSchedule(duration, () => { PlayEffect(curreEffects);});

        // 道具获取从英雄身上或者世界地图中获得，会导致奖励脚本被禁用，使之无法显示，这里作出修改
        gameObject.SetActive(true);

        // 数值调整后需要重新排列显示
        if(StarGrid != null)
        {
            // Star visibility has just changed, so the grid lays out again to close the gaps.
            StarGrid.Reposition();
        }
    }

    /// <summary>
    /// Turning each effect off and then on re-triggers whatever starts on enable, so an effect that
    /// is already active restarts.
    /// </summary>
    private void PlayEffect(List<GameObject> effects)
    {
        if (effects == null)
            return;

        foreach (GameObject effect in effects)
        {
            if (null == effect)
                continue;
            effect.SetActive(false);
            effect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Click handler for the panel. OnFinish runs only after the hide tween completes.
    /// </summary>
    public void OnRewardClick()
    {
        if (!canHandleClick)
            return;

        canHandleClick = false;

        // 根据策划需求，在这里面添加点击奖励界面后特效的控制
        // 当决定完成奖励后调用OnFinish（）方法，其中要播放的特效参数定义在OnFinish（）中
        TweenControlTips.HideTweenControl(TweenScaleObject, OnFinish);
    }

    /// <summary>
    /// Advances the index before checking it, so the last click falls into the finish branch.
    /// </summary>
    private void OnFinish()
    {
        ++mShowIndex;

        if (CloseEffects != null)
        {
            CloseEffects.SetActive(false);
            // Off then on restarts the close effect on every click.
            CloseEffects.gameObject.SetActive(true);
        }
        if (mRewards != null && mShowIndex < mRewards.Count)
        {
            TweenControlTips.ShowTweenControl(TweenScaleObject);
            Show(mRewards[mShowIndex]);
        }
        else
        {
            if (mOnFinish != null)
            {
                mOnFinish();
            }

            // 总点击完毕，延时隐藏当前界面
            timerHandler = Timer.RegSchedule(0.2f, () =>
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(false);
                }
            });

            float awardAniDelayTime = 0.2f;
            // The finished broadcast fires after the same 0.2-second delay, following the
            // callback.
            Timer.RegSchedule(awardAniDelayTime, () =>
            {
                Messenger<MsgGlobal>.Broadcast(MsgGlobal.AwardShowFinished);
            });
        }
    }

    private void OnDestroy()
    {
        if(timerHandler != null)
        {
            // Stops a pending hide from touching a destroyed object.
            timerHandler.RemoveTimer();
        }

        assetCache.UnloadAll();
    }

    #region （根据是否是装备物品或者是否是碎片物品区分不同的获得物品音效）
    //奖励音效区分组件（根据是否是装备物品或者是否是碎片物品区分不同的获得物品音效）
    private void RewardSound(RewardItem reward)
    {
        if (reward.type == RewardType.Item)
        {
            ItemData tempData = ItemDB.Instance.GetItemById(reward.value);
            if (tempData != null && tempData.level > NubItemLevel)
            {
                AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger25);
            }
            else
            {
                AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger24);
            }
        }
        else
        {
            AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger24);
        }


    }
    #endregion

    /// <summary>
    /// 关闭界面回调，统一在此方法里调用界面关闭后回调
    /// </summary>
    private void CloseAward()
    {
        if (mOnFinish != null)
        {
            mOnFinish();
        }

        if(gameObject != null)
            gameObject.SetActive(false);

        Messenger<MsgGlobal>.Broadcast(MsgGlobal.AwardShowFinished);
    }

    private bool JudgeDirectGift(IList<RewardItem> rewards)
    {
        // Registers the response handler every time a list is checked.
        AddNetworkHandler(ProtoID.CMD_GIFT_PACK_OPEN_RSP, OnGiftPackOpenRsp);

        directGiftCount = 0;
        directGifts.Clear();
        for (int i = 0; i < rewards.Count; ++i)
        {
            if (rewards[i].type == RewardType.Item)
            {
                ItemData data = ItemDB.Instance.GetItemById(rewards[i].value);
                if (data != null && data.type == ItemType.GiftPack && data.GiftDirectOpen)
                {
                    // Each matching entry sends its own request with that entry's count and adds
                    // one to the pending total, so two entries of the same pack need two
                    // responses.
                    directGiftCount += 1;

                    GiftPackOpenReq req = new GiftPackOpenReq();
                    req.giftId = data.id;
                    req.giftCount = rewards[i].count;
                    NetworkLogic.SendProto(req, false);

                    directGifts.Add(data.id);
                }
            }
        }
        return directGiftCount > 0 ;
    }

    private int directGiftCount;
    public void OnGiftPackOpenRsp(Protocol proto)
    {
        // A failed response still counts down, so display goes on with the remaining rewards.
        var body = (GiftPackOpenRsp)proto.GetBody();
        if (body.error == ErrorCode.Success)
        {
            // Opened contents are appended at the end, after the original rewards.
            mRewards.AddRange(body.lstAwards);
        }

        directGiftCount -= 1;
        if (directGiftCount <= 0)
        {
            // Packs are removed only after the last response, and any returned item whose id
            // equals an opened pack's id is removed as well.
            RemoveAllDirectGift();
            ShowAward(mRewards, mOnFinish);
        }
    }

    public void RemoveAllDirectGift()
    {
        // The index moves only when nothing is removed, because RemoveAt shifts the next element
        // into slot i. For example, [packA, gold, packA] becomes [gold].
        for (int i = 0; i < mRewards.Count;)
        {
            if (mRewards[i].type == RewardType.Item && directGifts.Contains(mRewards[i].value))
            {
                mRewards.RemoveAt(i);
            }
            else
            {
                i += 1;
            }
        }
    }

    //展示奖励界面之前隐藏一些组件
    private void HidAllUi()
    {
        // Makes sure the root is active even if it was hidden before; the tweened panel stays
        // hidden until ShowAward shows it.
        gameObject.SetActive(true);

        if (TweenScaleObject)
        {
            TweenScaleObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same lazy load as Show, but the returned instance is always deactivated.
    /// </summary>
    public static AwardItemController GetAwardCtrl()
    {
        if (mCtrl == null)
        {
            mCtrl = ResourceMgr.LoadAsset<AwardItemController>(AssetManage.AssetType.Prefab, TemplateName);
            if (null != mCtrl)
            {
                mCtrl.assetCache.Cache(AssetManage.AssetType.Prefab, TemplateName);
                mCtrl.defaultAtlas = mCtrl.Icon.atlas;
            }
        }
        mCtrl.gameObject.SetActive(false);
        return mCtrl;
    }
}

//定义奖励信息
public class AwardInfo
{
    // 货币类型
    public string name;
    /// <summary>
    /// Currency type that Show matches against the reward's type.
    /// </summary>
    public RewardType type;
    /// <summary>
    /// Star level for this currency; it chooses the background, the effects and the stars.
    /// </summary>
    public int level;
}
