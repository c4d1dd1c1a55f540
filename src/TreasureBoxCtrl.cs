/*
 * Runs the treasure-box wishing screen. Registering network handlers requests box info, and
 * InitAsync waits until that response has arrived and InitUI has run. Wish types come from
 * TreasureWishDB in list order, and each keeps cached limit data and preloaded effects in
 * WishCacheInfos. Per-lottery-type counters (free times, cooldown, wait) come from the server into
 * treasureBoxLotteryInfos and are aged locally by elapsed real time whenever a wish is shown.
 * Arrow clicks cross-fade between two texture layers and swap the wish halfway through the fade. A
 * draw response plays character, bottle and screen effects, then shows rewards while ShieldMarks
 * blocks input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using System;

public class TreasureBoxCtrl : UiLogicBase
{
    [SerializeField]
    private UILabel LimitHaveNumber;            //剩余兑换数量

    [SerializeField]
    private UILabel LimitAllNumber;             //剩余兑换数量中的总数描述

    [SerializeField]
    private UILabel LimitContent;               //添加库存显示---不变部分显示

    [SerializeField]
    private TreasureButtonController[] TreasureButtons;     //许愿按钮  

    [SerializeField]
    private GameObject LeftArrow;               //左箭头

    [SerializeField]
    private GameObject RightArrow;              //右箭头

    [SerializeField]
    private UISprite WishTips;                  //许愿语

    [SerializeField]
    private UISprite WishButtonTips;            //许愿按钮前的宠物描述

    [SerializeField]
    private UITexture WishFGTexture1;           //前景的前半部分图片

    [SerializeField]
    private UITexture WishFGTexture2;           //前景的后半部分图片

    [SerializeField]
    private UITexture WishBGTexture1;           //背景的前半部分图片

    [SerializeField]
    private UITexture WishBGTexture2;           //背景的后半部分图片

    [SerializeField]
    private TreasureLimitController TreasureLimit;          //许愿限定弹窗

    private TweenAlpha WishFGTween1;            //前景的前半部分透明度动画

    private TweenAlpha WishBGTween1;            //背景的前半部分透明度动画

    private TweenAlpha WishFGTween2;            //前景的后半部分透明度动画

    private TweenAlpha WishBGTween2;            //背景的后半部分透明度动画

    [SerializeField]
    private GameObject ShieldMarks;             //摇奖和开删过程中的屏蔽屏幕按键

    [SerializeField]
    private Transform EffectParent;             //特效父节点

    [SerializeField]
    private Transform LotteryEffectTF;          //屏幕摇奖特效

    [SerializeField]
    private Transform OpenEffectTF;             //屏幕开奖特效

    private ParticleSystem lotteryEffect;       //屏幕摇奖特效系统

    private ParticleSystem openEffect;          //屏幕开奖特效系统
    private MotionController mPlayerAniCtrl;                //动作播放控制器

    private MotionData motionData;                          //当前场景的动作数据

    /// <summary>
    /// Keyed by lottery type. Entries are replaced on every info response and are decremented or
    /// incremented locally by handleRecoveryTimeInfo and handleWaitingTimeInfo between responses.
    /// </summary>
    private Dictionary<int, TreasureBoxInfoCustomer> treasureBoxLotteryInfos;   //从服务器获取的数据
 
    /// <summary>
    /// Real-time stamp of the last aging pass. It is reset when fresh server data arrives and
    /// advanced by each handleButtonInfo call, so every pass subtracts only the time since the
    /// previous one.
    /// </summary>
    private float timeSinceStartup;                         //一次到下一次获取开始的时间

    private int currWishType;                               //当前显示许愿的种类

    private int currLotteryType;                            //当前投币的种类

    /// <summary>
    /// Only 1 or 2 are used: the texture layer that DynamicChangeToWish last loaded into and faded
    /// toward.
    /// </summary>
    private int currBGNumber;                               //当前显示背景的层数

    public float defaultAnimCrossTime = 0.1f;               //角色播放动作混合时间

    public float LotteryAnimTime = 1f;                      //许愿动作时间

    public float ChangeWishTime = 0.6f;                     //切换许愿时间

    public float OpenEffectTime = 0.6f;                     //播放开奖特效时间

    private Animator wishingBottle;                         //撞击的场景道具

    private Vector3 characPos = new Vector3(0f, -.42f, 4.87f);             //角色在场景中的位置

    private Vector3 characRot = new Vector3(0f, -180f, 0f);                //角色在场景中的角度

    private Vector3 wishingBottlePos = new Vector3(0f, -.42f, 4.6f);       //场景道具在场景中的位置

    private Vector3 wishingBottleRot = new Vector3(0f, -180f, 0f);         //场景道具在场景中的角度

    /// <summary>
    /// Replaced by the saved wish type when returning to this scene, and by the first listed wish
    /// type if it is not in wishTypeList.
    /// </summary>
    public int defaultWishType = 2;                                        //默认展开的许愿类型

    /// <summary>
    /// Filled once in InitLocalData, one entry per wish type; Dictionary.Add throws if a type
    /// appears twice.
    /// </summary>
    private Dictionary<int, WichCacheData> WishCacheInfos = new Dictionary<int, WichCacheData>();               //每种许愿对应的缓存数据

    private List<int> wishTypeList = new List<int>();                       //许愿类型列表

    /// <summary>
    /// Rebuilt from the keys of each server info response; handleButtonInfo ages exactly these
    /// types.
    /// </summary>
    private List<int> LotteryTypeList = new List<int>();                    //投币类型

    private string wishingBottleAniName = "ani_daoju_01";                   //许愿用瓶子执行的动画名字

    /// <summary>
    /// True only when no saved runtime data exists, so the one-time switch to a wish with a free
    /// draw happens on a fresh entry and not on a return.
    /// </summary>
    private bool needToFree = true;

    /// <summary>
    /// Set after the first successful info response; InitAsync spins on it, and the failure handler
    /// keeps re-requesting while it is false.
    /// </summary>
    private bool isGetRsp = false;
    /// <summary>
    /// Earliest discount end time still in the future, or the moment it was computed when no
    /// discount is pending.
    /// </summary>
    private DateTime DisCountEndTime;
    /// <summary>
    /// Repeating discount check registered in OnEnableEx and removed in OnDisableEx or once no
    /// discount remains.
    /// </summary>
    private Timer.TimerHandler timerHandler;

    protected override GameScene CurLogicScene { get { return GameScene.TreasureBox; } }    

    /// <summary>
    /// Sends the info request immediately after the handlers are added so the response has a
    /// handler, and clears isGetRsp so InitAsync waits for this new response.
    /// </summary>
    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_INFO_RSP, OnTreasureBoxInitDataRsp);
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_LUCKYDRAW_RSP, OnDrawLuckyRsp);
        AddNetworkHandler(ProtoID.CMD_ITEM_UPDATE_NTF,OnItemUpdateNtf);
        AddNetworkHandler(ProtoID.CMD_NEWDAY_NTF, UpdateNewDayNtf);
        NetworkLogic.SendProto(new TreasureBoxInfoReq(), true);
        isGetRsp = false;
    }

    /// <summary>
    /// A saved wish type from TreasureBoxRuntimeSceneData overrides the default and turns off the
    /// free-draw auto-selection. Local data and the scene props are set up first, then the
    /// coroutine yields one frame at a time until OnTreasureBoxInitDataRsp has built the UI.
    /// </summary>
    public override IEnumerator InitAsync(params System.Object[] args)
    {
        TreasureBoxRuntimeSceneData rsd = null;
        if (SceneManager.Instance.GetRuntimeSceneData<TreasureBoxRuntimeSceneData>(GameScene.TreasureBox, ref rsd) && rsd != null)
        {
            defaultWishType = rsd.WishType;
            needToFree = false;
        }
        else
        {
            needToFree = true;
        }
        InitLocalData();
        InitAnimation();
        while (!isGetRsp)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Releases every texture recorded by SetBGAndFgShow through assetCache.
    /// </summary>
    public override void FinilizeSync()
    {
        assetCache.UnloadAll();
    }

    /// <summary>
    /// Stores only the current wish type; InitAsync reads it back on return and sets needToFree to
    /// false.
    /// </summary>
    public override void SaveSystemInfo(bool isRestore = false)
    {
        TreasureBoxRuntimeSceneData rsd = new TreasureBoxRuntimeSceneData(GameScene.TreasureBox, isRestore);
        rsd.WishType = currWishType;
        SceneManager.Instance.SaveSystemData(rsd);
    }
    /// <summary>
    /// The check runs only if some discount is pending. Its interval is computed once as ten times
    /// the current frame's deltaTime, for example about 0.17 s at 60 fps.
    /// </summary>
    public override void OnEnableEx()
    {
        base.OnEnableEx();
        if (IsToGetDiscountInfo())
        {
            timerHandler = Timer.RegSchedule(0f, -1, Time.deltaTime * 10f, () =>
            {
                DisplayDiscountInfo();
            });
        }

    }
    /// <summary>
    /// Recomputes DisCountEndTime and reports whether it lies strictly in the future.
    /// </summary>
    private bool IsToGetDiscountInfo()
    {
        SetDisCountEndTime();
        if (DateTime.Compare(DateTime.Now, this.DisCountEndTime) >= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts from now and keeps the earliest parsable end time that is later than now; unparsable
    /// strings are skipped. For example, ends at now+1h and now+3h give now+1h. If nothing is in
    /// the future, the value stays at now, so IsToGetDiscountInfo returns false.
    /// </summary>
    private void SetDisCountEndTime()
    {
        DateTime discountEndTime = DateTime.Now;
        DateTime tmpDisCountEndTime;
        for (int i = 0; i < TreasureBoxDB.Instance.TreasureBoxDatas.Count; i++)
        {
            if (DateTime.TryParse(TreasureBoxDB.Instance.TreasureBoxDatas[i].DiscountEndTime, out tmpDisCountEndTime) && DateTime.Compare(tmpDisCountEndTime, DateTime.Now) > 0)
            {
                if (DateTime.Compare(discountEndTime, DateTime.Now) <= 0 || DateTime.Compare(discountEndTime, tmpDisCountEndTime) >= 0)
                {
                    discountEndTime = tmpDisCountEndTime;
                }

            }
        }
        this.DisCountEndTime = discountEndTime;
    }
    /// <summary>
    /// Does nothing until the current discount has ended. It then re-requests box info so prices
    /// refresh, looks for the next pending end time, and stops the timer when none is left.
    /// </summary>
    private void DisplayDiscountInfo()
    {
        if (DateTime.Compare(DateTime.Now ,DisCountEndTime) > 0)
        {
            NetworkLogic.SendProto(new TreasureBoxInfoReq(), true);
            if (!IsToGetDiscountInfo())
            {
                timerHandler.RemoveTimer();
            }
        }
    }
    /// <summary>
    /// Stops the discount timer so it does not fire while the screen is disabled.
    /// </summary>
    public override void OnDisableEx()
    {
        base.OnDisableEx();
        if (timerHandler != null)
        {
            timerHandler.RemoveTimer();
        }
    }
    #region Network
    /// <summary>
    /// On success the server data is stored before InitUI reads it, and only then is isGetRsp
    /// released. On failure the request is re-sent only before the first success, so the initial
    /// load retries while later refresh failures just log.
    /// </summary>
    private void OnTreasureBoxInitDataRsp(Protocol proto)
    {
        TreasureBoxInfoRsp rsp = proto.GetBody() as TreasureBoxInfoRsp;
        if (null != rsp && rsp.errCode == 0)
        {
            handleTreasureBoxInitDataRsp(rsp);
            InitUI();
            isGetRsp = true;
        }
        else
        {
            if (rsp != null)
            {
                GlobalFunc.ShowNetworkError(rsp.errCode);
            }
            Logger.LogError("TreasureBoxInfoRsp  is null or error.");
            if (!isGetRsp)
            {
                NetworkLogic.SendProto(new TreasureBoxInfoReq(), true);
            }
        }
    }

    /// <summary>
    /// Only a successful draw starts the animation coroutine; errors are shown to the player and
    /// logged without lifting any input shield.
    /// </summary>
    private void OnDrawLuckyRsp(Protocol proto)
    {
        TreasureBoxLuckyDrawRsp rsp = proto.GetBody() as TreasureBoxLuckyDrawRsp;
        if (null != rsp && rsp.errCode == 0)
        {
            StartCoroutine(handleTreasureBoxLuckyRsp(rsp));
        }
        else
        {
            if (rsp != null)
            {
                GlobalFunc.ShowNetworkError(rsp.errCode);
            }
            Logger.LogError("TreasureBoxLuckyDrawRsp  is null or error.");
        }
    }

    /// <summary>
    /// Any item change may alter the limited stock, so the counts are re-read from TreasureLimitDB.
    /// </summary>
    private void OnItemUpdateNtf(Protocol proto)
    {
        UpdateLimitNumber();
    }
    /// <summary>
    /// A new day can reset free counts, so fresh box info is requested.
    /// </summary>
    private void UpdateNewDayNtf(Protocol proto)
    {
        NetworkLogic.SendProto(new TreasureBoxInfoReq(), true);
    }
    #endregion
    #region Init

    /// <summary>
    /// For each wish type, the limit data comes from TreasureLimitDB. Its effects are loaded from
    /// the semicolon-separated WishEffect list, parented under EffectParent and hidden until
    /// SetEffect shows them. Must run before InitUI, because ChangeToWish and SetEffect read
    /// WishCacheInfos.
    /// </summary>
    private void InitLocalData()
    {
        wishTypeList = TreasureWishDB.Instance.GetAllWishType();
        for (int i = 0;i < wishTypeList.Count;i ++)
        {
            WichCacheData data = TreasureLimitDB.Instance.GetLimitPlayerDataByWishType(wishTypeList[i]);
            TreasureWishData wishTypeData = TreasureWishDB.Instance.GetWishDataByType(wishTypeList[i]);
            if (wishTypeData != null)
            {
                string[] effectArray = wishTypeData.WishEffect.Split(';');
                data.Effect = new List<Transform>();
                for (int j = 0;j < effectArray.Length ;j++)
                {
                    Transform effectTF = ResourceMgr.LoadAsset<Transform>(ResourcesType.Effect, effectArray[j]);
                    effectTF.parent = EffectParent;
                    // The first effect of wish type 2 is placed 400 units up; every other effect
                    // sits at the parent origin.
                    if (wishTypeData.WishType == 2 && j == 0)
                    {
                        effectTF.localPosition = new Vector3(0, 400, 0);
                    }
                    else
                    {
                        effectTF.localPosition = Vector3.zero;
                    }
                    effectTF.gameObject.SetActive(false);
                    data.Effect.Add(effectTF);
                }
            }
            WishCacheInfos.Add(wishTypeList[i], data);
        }
        if (!wishTypeList.Contains(defaultWishType))
        {
            defaultWishType = wishTypeList[0];
        }
        currWishType = defaultWishType;
        currBGNumber = 1;
        TreasureLimit.gameObject.SetActive(false);
        // The fade tweens sit on the parents of the four textures, and their durations are tied to
        // ChangeWishTime so the halfway swap in DynamicChangeToWish lines up with the fade.
        WishFGTween1 = WishFGTexture1.transform.parent.GetComponent<TweenAlpha>();
        WishBGTween1 = WishBGTexture1.transform.parent.GetComponent<TweenAlpha>();
        WishFGTween1.duration = ChangeWishTime;
        WishBGTween1.duration = ChangeWishTime;
        WishFGTween2 = WishFGTexture2.transform.parent.GetComponent<TweenAlpha>();
        WishBGTween2 = WishBGTexture2.transform.parent.GetComponent<TweenAlpha>();
        WishFGTween2.duration = ChangeWishTime;
        WishBGTween2.duration = ChangeWishTime;
        if (LotteryEffectTF != null)
        {
            // The particle system is taken from the first child of each effect transform and kept
            // inactive until a draw.
            lotteryEffect = LotteryEffectTF.GetChild(0).GetComponent<ParticleSystem>();
            lotteryEffect.gameObject.SetActive(false);
        }

        if (OpenEffectTF != null)
        {
            openEffect = OpenEffectTF.GetChild(0).GetComponent<ParticleSystem>();
            openEffect.gameObject.SetActive(false);
        }
        // Input is unblocked at start; handleTreasureBoxLuckyRsp turns it on during a draw.
        ShieldMarks.SetActive(false);
    }
    
    /// <summary>
    /// Places the main player once, when the motion controller is first fetched. It dresses the
    /// player in free mode and switches back to scenario mode after dressing if the game is in a
    /// scenario. It also loads and positions the bottle prop that the draw animation plays on.
    /// </summary>
    private void InitAnimation()
    {
        //初始化主角动作控制器
        if (mPlayerAniCtrl == null && GameMainController.Instance != null)
        { 
            mPlayerAniCtrl = GameMainController.Instance.GetMainPlayerMotionCtrl();
            GameMainController.Instance.MainPlayer.transform.position = characPos;
            GameMainController.Instance.MainPlayer.transform.eulerAngles = characRot;
        }
        GameMainController.Instance.MainActor.SetDressUpMode(PlayerEquipMode.Free);
        StartCoroutine(GameMainController.Instance.MainActor.DressOrigialCloths(()=>{
            if (GameMainController.Instance.CurGameState == GameState.Scenario)
            {
                GameMainController.Instance.MainActor.SetDressUpMode(PlayerEquipMode.Scenario);
            }
        }));
        //初始化动作数据
        motionData = MotionDB.Instance.GetMotionDataByScene(GameScene.TreasureBox);
        if (motionData != null)
        {
            // The stand pose is played only when the scene has motion data, matching the guard in
            // PlayLotteryAnimation.
            mPlayerAniCtrl.PlayStand(false);
        }
        wishingBottle = ResourceMgr.LoadAsset<Animator>(ResourcesType.ExtraModel, "WishingBottle");
        wishingBottle.transform.position = wishingBottlePos;
        wishingBottle.transform.eulerAngles = wishingBottleRot;

    }

    #endregion
    #region Protocol Handle

    /// <summary>
    /// Blocks input, pauses camera detection and requests fresh box info so the counters reflect
    /// the draw. It then starts the character, bottle and lottery effects. Rewards are assembled as
    /// the token reward, then the first-draw reward, then box items. Input and camera detection are
    /// restored only from the reward window's close callback.
    /// </summary>
    private IEnumerator handleTreasureBoxLuckyRsp(TreasureBoxLuckyDrawRsp rsp)
    {
        ShieldMarks.SetActive(true);
        UISamplePlayerInfoCtrl.Instance.CloseCameraDetection();
        NetworkLogic.SendProto(new TreasureBoxInfoReq(), true);
        PlayLotteryAnimation();
        lotteryEffect.gameObject.SetActive(true);
        lotteryEffect.Play();
        List<RewardItem> rewards = new List<RewardItem>();
        // Token type 1 maps to FourClove, 2 to FourCloveFragment and 3 to Crown, always with count
        // 1; other values are logged and add nothing.
        switch (rsp.RewardTokenType)
        {
            case 1:
                RewardItem maward1 = new RewardItem() { type = RewardType.FourClove, value = rsp.RewardTokenValue, count = 1 };
                rewards.Add(maward1);
                break;
            case 2:
                RewardItem maward2 = new RewardItem() { type = RewardType.FourCloveFragment, value = rsp.RewardTokenValue, count = 1 };
                rewards.Add(maward2);
                break;
            case 3:
                RewardItem maward3 = new RewardItem() { type = RewardType.Crown, value = rsp.RewardTokenValue, count = 1 };
                rewards.Add(maward3);
                break;
            default:
                Logger.LogError("not fount RewardTokenType = " + rsp.RewardTokenType);
                break;
        }

        // The product is positive only when both value and count are positive, so an empty
        // first-draw reward is skipped.
        if(rsp.FirstReward != null && rsp.FirstReward.value*rsp.FirstReward.count > 0)
        {
            rewards.Add(rsp.FirstReward);
        }

        for (int i = 0; i < rsp.treasureBoxRewards.Count; i++)
        {
            RewardItem maward = new RewardItem() { type = RewardType.Item, value = rsp.treasureBoxRewards[i].itemId, count = rsp.treasureBoxRewards[i].Count };
            rewards.Add(maward);
        }
        Logger.Log("[TreasureBox]TreasureBoxLucky reward number is " + rsp.treasureBoxRewards.Count);
        // Fires the open effect LotteryAnimTime minus OpenEffectTime into the draw, 1 − 0.6 = 0.4
        // s with the defaults, so it ends together with the lottery animation.
        Timer.RegSchedule(LotteryAnimTime - OpenEffectTime, () =>
        {
            openEffect.gameObject.SetActive(true);
            openEffect.Play();

        }, false);
        yield return new WaitForSeconds(LotteryAnimTime);
        if (rewards.Count > 0)
        {
            AwardItemController.Show(rewards, () =>
            {
                ShieldMarks.SetActive(false);
                UISamplePlayerInfoCtrl.Instance.OpenCameraDetection();
            }, true, 6,false);
        }
    }
    /// <summary>
    /// The character motion needs scene motion data; the bottle animation needs the loaded prop.
    /// Each is played independently of the other.
    /// </summary>
    private void PlayLotteryAnimation()
    {
        if (motionData != null)
        {
            mPlayerAniCtrl.PlayMotion("Lottery",true);
        }
        if (wishingBottle != null)
        {
            wishingBottle.Play(wishingBottleAniName);
        }
    }
    /// <summary>
    /// Resets the aging clock because the server values are current as of now, then replaces the
    /// counters and the key list. On a fresh entry, if the default wish has no usable free draw,
    /// TreasureBoxDB rows are scanned in order and the wish of the first free lottery type is
    /// chosen. needToFree is then cleared so later refreshes keep the player's wish.
    /// </summary>
    private void handleTreasureBoxInitDataRsp(TreasureBoxInfoRsp rsp)
    {
        timeSinceStartup = Time.realtimeSinceStartup;
        treasureBoxLotteryInfos = rsp.treasureBoxInfos;
        LotteryTypeList = new List<int>(rsp.treasureBoxInfos.Keys);
        //只有第一次进入才默认定位许愿类型, 并且该许愿类型下没有限免次数，则找到出一个有限免次数的许愿类型展示
        if (needToFree)
        {
            if(!CanFreeWish(defaultWishType))
            {
                List<TreasureBoxData> allTreasureBoxData = TreasureBoxDB.Instance.TreasureBoxDatas;
                for (int i = 0; i < allTreasureBoxData.Count; i++)
                {
                    if (CanFreeWishByLottery(allTreasureBoxData[i].LotteryType))
                    {
                        currWishType = allTreasureBoxData[i].WishType;
                        break;
                    }
                }
            }
        }
        needToFree = false;
    }
    /// <summary>
    /// True if any lottery type of the wish has a free draw ready; a wish with no lottery list
    /// returns false.
    /// </summary>
    bool CanFreeWish(int wishType)
    {
        List<int> typeList = TreasureBoxDB.Instance.GetLotteryTypesByWishType(wishType);
        if (typeList != null)
        {
            for (int j = 0; j < typeList.Count; ++j)
            {
                if (CanFreeWishByLottery(typeList[j]))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// A draw is free only with at least one remaining free time and no wait left. The lottery type
    /// must be a key of the server data, or the dictionary indexer throws.
    /// </summary>
    bool CanFreeWishByLottery(int lottery)
    {
        if (treasureBoxLotteryInfos[lottery].RemainFreeTimes > 0 && treasureBoxLotteryInfos[lottery].RemainWaitTime <= 0)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region Private Functions

    /// <summary>
    /// Shows the current wish on the current layer directly, with no cross-fade.
    /// </summary>
    private void InitUI()
    {

        ChangeToWish(currWishType);
        SetBGAndFgShow(currWishType, currBGNumber);
    }

    /// <summary>
    /// Loads the new wish's textures into the layer not currently targeted, then plays all four
    /// tweens forward when moving to layer 2 or in reverse when moving back to layer 1, and flips
    /// currBGNumber. Buttons, labels, arrows and effects switch ChangeWishTime / 2 later, 0.3 s
    /// with the default.
    /// </summary>
    public void DynamicChangeToWish(int type)
    {
        if (currBGNumber == 1)
        {
            SetBGAndFgShow(type, 2);
            WishFGTween1.PlayForward();
            WishBGTween1.PlayForward();
            WishFGTween2.PlayForward();
            WishBGTween2.PlayForward();
            currBGNumber = 2;
        }
        else if (currBGNumber == 2)
        {
            SetBGAndFgShow(type, 1);
            WishFGTween2.PlayReverse();
            WishBGTween2.PlayReverse();
            WishFGTween1.PlayReverse();
            WishBGTween1.PlayReverse();
            currBGNumber = 1;
        }
        Timer.RegSchedule(ChangeWishTime / 2, () =>
        {
            ChangeToWish(type);
        }, false);
    }

    /// <summary>
    /// An unknown wish type logs an error and falls back to defaultWishType. Counters are aged
    /// first so the buttons show current free times and timers.
    /// </summary>
    private void ChangeToWish(int wishType)
    {
        if (!WishCacheInfos.ContainsKey(wishType))
        {
            Logger.LogError("wishType is wrong");
            wishType = defaultWishType;
        }
        currWishType = wishType;
        handleButtonInfo();
        SetPicture(wishType);
        SetLimitNumberShow(wishType);
        SetButtonShow(wishType);
        SetArrowShow(wishType);
        SetEffect(wishType);
    }
    /// <summary>
    /// Measures the real time since the last pass and resets the stamp, then ages the cooldown and
    /// wait counters of every server lottery type by that amount.
    /// </summary>
    private void handleButtonInfo()
    {
        float currentTime = Time.realtimeSinceStartup;
        float differenceTime = currentTime - timeSinceStartup;
        timeSinceStartup = currentTime;
        for (int i = 0; i < LotteryTypeList.Count; i++)
        {
            handleRecoveryTimeInfo(differenceTime, i);
            handleWaitingTimeInfo(differenceTime, i);
        }

    }
    /// <summary>
    /// Skipped when free times are already at the maximum or the type has no cooldown. Elapsed time
    /// is rounded to whole seconds, so 2.4 s counts as 2. If the cooldown is still running, it is
    /// just reduced. Once it has run out, one free time is regained plus one for each full cooldown
    /// in the overshoot.
    /// </summary>
    private void handleRecoveryTimeInfo(float differenceTime, int i)
    {
        int currentRecoveryTime = treasureBoxLotteryInfos[LotteryTypeList[i]].RemainCoolDownTime;
        int recoveryTime = currentRecoveryTime - (int)Math.Round(differenceTime);
        int currentFreeTimes = treasureBoxLotteryInfos[LotteryTypeList[i]].RemainFreeTimes;
        TreasureBoxData curDate = TreasureBoxDB.Instance.GetTreasureBoxDataByType(LotteryTypeList[i]);
        if (currentFreeTimes >= curDate.MaxFreeTimes || !curDate.IsHaveCoolDown())
        {
            //不处理满
            return;
        }

        if (recoveryTime > 0)
        {
            //冷却时间没有到
            treasureBoxLotteryInfos[LotteryTypeList[i]].RemainCoolDownTime = recoveryTime;
        }
        else
        {
            //冷却时间初到
            int cooldown = curDate.RecoveryTime * 60;
            // Worked example: RecoveryTime 30 gives a cooldown of 1800 s. With 100 s left and 2000
            // s elapsed, recoveryTime is −1900, giving 1 extra interval and 100 s of remainder.
            // Free times then rise by 2, and the next cooldown is 1800 − 100 = 1700 s unless the
            // maximum is reached.
            int intervalTime = (int)Mathf.Abs(recoveryTime) / cooldown;

            int remainRecoveryTime = (int)Mathf.Abs(recoveryTime) % cooldown;

            currentFreeTimes = currentFreeTimes + 1 + intervalTime;

            // Reaching the maximum clamps the free times and zeroes the cooldown, since no further
            // recovery runs while full.
            if (currentFreeTimes >= curDate.MaxFreeTimes)
            {
                currentFreeTimes = curDate.MaxFreeTimes;
                recoveryTime = 0;
            }
            else
            {
                recoveryTime = cooldown - remainRecoveryTime;
            }

            treasureBoxLotteryInfos[LotteryTypeList[i]].RemainCoolDownTime = recoveryTime;
            treasureBoxLotteryInfos[LotteryTypeList[i]].RemainFreeTimes = currentFreeTimes;
        }

    }

    /// <summary>
    /// Only types that have a wait time are touched. The remaining wait is reduced by the rounded
    /// elapsed seconds and clamped at zero once it runs out.
    /// </summary>
    private void handleWaitingTimeInfo(float differenceTime, int i)
    {
        int currentWaitingTime = treasureBoxLotteryInfos[LotteryTypeList[i]].RemainWaitTime;
        int waitingTime = currentWaitingTime - (int)Math.Round(differenceTime);
        TreasureBoxData curDate = TreasureBoxDB.Instance.GetTreasureBoxDataByType(LotteryTypeList[i]);
        int currentFreeTimes = treasureBoxLotteryInfos[LotteryTypeList[i]].RemainFreeTimes; ;
        if (!curDate.IsHaveWait())
        {
            //不处理等待时间
            return;
        }

        if (waitingTime > 0)
        {
            //等待时间没有到
            treasureBoxLotteryInfos[LotteryTypeList[i]].RemainWaitTime = waitingTime;
        }
        else
        {
            treasureBoxLotteryInfos[LotteryTypeList[i]].RemainWaitTime = 0;
        }
    }
    /// <summary>
    /// An empty button tip name hides that sprite rather than showing a blank one.
    /// </summary>
    private void SetPicture(int wishType)
    {
        TreasureWishData data = TreasureWishDB.Instance.GetWishDataByType(wishType);
        if (data != null)
        {
            if (WishTips != null)
            {
                WishTips.spriteName = data.WishTips;
            }
            if (WishButtonTips != null)
            {
                if (string.IsNullOrEmpty(data.WishButtonTips))
                {
                    WishButtonTips.gameObject.SetActive(false);
                }
                else
                {
                    WishButtonTips.spriteName = data.WishButtonTips;
                    WishButtonTips.gameObject.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// The separate number labels are always hidden. The combined text uses the constant named
    /// "TreasureBoxLimitContent" plus the wish type, for example "TreasureBoxLimitContent2", with
    /// the current stock as {0} and the total as {1}.
    /// </summary>
    private void SetLimitNumberShow(int wishType)
    {
        if (LimitHaveNumber != null)
        {
            LimitHaveNumber.gameObject.SetActive(false);
        }
        if (LimitAllNumber != null)
        {
            LimitAllNumber.gameObject.SetActive(false);
        }
        if (LimitContent)
        {
            string content = string.Format(GameConstDB.Instance.GetConstByKey("TreasureBoxLimitContent" + wishType), WishCacheInfos[wishType].ExistenceLimitNumber, WishCacheInfos[wishType].AllLimitNumber);
            LimitContent.SetText(content);
        }
    }

    /// <summary>
    /// Button i shows the i-th lottery type of the wish. The wish needs at least as many lottery
    /// types as there are buttons, and each type must be in the server data.
    /// </summary>
    private void SetButtonShow(int wishType)
    {
        List<int> TypeList = TreasureBoxDB.Instance.GetLotteryTypesByWishType(wishType);

        for (int i = 0; i < TreasureButtons.Length; i++)
        {
            TreasureButtons[i].Show(TypeList[i], treasureBoxLotteryInfos[TypeList[i]].RemainFreeTimes, treasureBoxLotteryInfos[TypeList[i]].RemainCoolDownTime, treasureBoxLotteryInfos[TypeList[i]].DiscountCostValue, treasureBoxLotteryInfos[TypeList[i]].RemainWaitTime);
        }
    }
    /// <summary>
    /// The arrows follow the wish's position in wishTypeList. For example, with [1, 2, 3], type 1
    /// shows only the right arrow, type 3 only the left, and type 2 both.
    /// </summary>
    private void SetArrowShow(int type)
    {
        if (wishTypeList.Count <= 1)
        {
            LeftArrow.SetActive(false);
            RightArrow.SetActive(false);
        }
        else if (type == wishTypeList[0])
        {
            LeftArrow.SetActive(false);
            RightArrow.SetActive(true);
        }
        else if (type == wishTypeList[wishTypeList.Count - 1])
        {
            LeftArrow.SetActive(true);
            RightArrow.SetActive(false);
        }
        else
        {
            LeftArrow.SetActive(true);
            RightArrow.SetActive(true);
        }
    }
    /// <summary>
    /// Shows every effect of the selected wish and hides the effects of all other wishes, so only
    /// one set is active at a time.
    /// </summary>
    private void SetEffect(int wishType)
    {
        int key;
        Dictionary<int, WichCacheData>.KeyCollection temp = WishCacheInfos.Keys;
        foreach (var k in temp)
        {
            key = k;
            if (key == wishType)
            {
                for (int i = 0; i < WishCacheInfos[key].Effect.Count; i++)
                {
                    WishCacheInfos[key].Effect[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < WishCacheInfos[key].Effect.Count; i++)
                {
                    WishCacheInfos[key].Effect[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Records each texture name loaded below so FinilizeSync can unload them all together.
    /// </summary>
    AssetNameCache assetCache = new AssetNameCache();
    /// <summary>
    /// Loads the wish's foreground and background textures by name and assigns them to layer 1 or
    /// 2. A texture that fails to load leaves that layer's previous image in place, and any other
    /// layer number is logged.
    /// </summary>
    private void SetBGAndFgShow(int wishType, int BGNumber)
    {
        TreasureWishData data = TreasureWishDB.Instance.GetWishDataByType(wishType);
        if (data != null)
        {
            Texture2D FGTexture = ResourceMgr.LoadAsset<Texture2D>(AssetManage.AssetType.Texture, data.WishFG);
            assetCache.Cache(AssetManage.AssetType.Texture, data.WishFG);
            if (FGTexture)
            {
                if (BGNumber == 1)
                {
                    WishFGTexture1.mainTexture = FGTexture;
                }
                else if (BGNumber == 2)
                {
                    WishFGTexture2.mainTexture = FGTexture;
                }
                else
                {
                    Logger.LogError("BGNumber is wrong!");
                }
            }
            Texture2D BGTexture = ResourceMgr.LoadAsset<Texture2D>(AssetManage.AssetType.Texture, data.WishBG);
            assetCache.Cache(AssetManage.AssetType.Texture, data.WishBG);
            if (BGTexture)
            {
                if (BGNumber == 1)
                {
                    WishBGTexture1.mainTexture = BGTexture;
                }
                else if (BGNumber == 2)
                {
                    WishBGTexture2.mainTexture = BGTexture;
                }
                else
                {
                    Logger.LogError("BGNumber is wrong!");
                }
            }
        }
    }

    /// <summary>
    /// Refreshes only the current stock of each wish from TreasureLimitDB; the totals stay as
    /// loaded in InitLocalData.
    /// </summary>
    private void UpdateLimitNumber()
    {
        for (int i = 0; i < wishTypeList.Count; i++)
        {
            WichCacheData data = TreasureLimitDB.Instance.GetLimitPlayerDataByWishType(wishTypeList[i]);
            WishCacheInfos[wishTypeList[i]].ExistenceLimitNumber = data.ExistenceLimitNumber;
        }
        SetLimitNumberShow(currWishType);
    }
    
    #endregion
    #region UI Action

    /// <summary>
    /// Opens the limit popup for the wish currently shown.
    /// </summary>
    public void OnClickLimit()
    {
        if (TreasureLimit != null)
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
            TreasureLimit.Show(currWishType);
        }
    }

    public void OnCloseLimit()
    {
        if (TreasureLimit != null)
        {
            TreasureLimit.Close();
        }
    }
    /// <summary>
    /// Saves the current wish with the restore flag before leaving, so coming back reopens the same
    /// wish. It then opens the mall for that wish's mall type.
    /// </summary>
    public void OnClickMall()
    {
        SaveSystemInfo(true);
        var wishData = TreasureWishDB.Instance.GetWishDataByType(currWishType);
        if (wishData != null)
        {
            SceneManager.Instance.ShowScene(GameScene.TreasureBoxMall, new object[] { wishData.MallType });
        }
    }

    /// <summary>
    /// The draw request is sent if the player can afford the button's real cost or has free times
    /// left; the server's response decides the result. Otherwise a shortfall prompt is shown for
    /// diamond or gold costs, and any other cost type is logged.
    /// </summary>
    public void OnClickLottery(TreasureButtonController button)
    {
        TreasureBoxData curData = button.CurData;
        currLotteryType = curData.LotteryType;
        if (GlobalFunc.CheckTokenBalance(curData.CostType, button.RealCostValue) || button.FreeTimes > 0)
        {
            AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger23);
            TreasureBoxLuckyDrawReq req = new TreasureBoxLuckyDrawReq();
            req.treasureBoxId = curData.LotteryType;
            NetworkLogic.SendProto(req, true);

        }
        else
        {
            switch (curData.CostType)
            {
                case RewardType.Diamond:
                    GlobalFunc.DoTokenNotEnough(RewardType.Diamond);
                    break;
                case RewardType.Gold:
                    GlobalFunc.DoTokenNotEnough(RewardType.Gold);
                    break;
                default:
                    Logger.LogError("Cost table is wrong!");
                    break;
            }
        }
    }

    /// <summary>
    /// Moves to the previous wish in list order. If the current wish is first or not in the list,
    /// it only logs an error.
    /// </summary>
    public void OnClickLeftArrow()
    {
        for (int i = 0; i < wishTypeList.Count; i++)
        {
            if (currWishType == wishTypeList[i] && i > 0)
            {
                AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
                DynamicChangeToWish(wishTypeList[i - 1]);
                return;
            }
        }
        Logger.LogError("Wish type list have wrong");
        return;
    }

    /// <summary>
    /// Moves to the next wish in list order. Unlike the left arrow, it first sends a
    /// DisableSystemEffectReq for this system. If the current wish is last or not found, it only
    /// logs.
    /// </summary>
    public void OnClickRightArrow()
    {
        for (int i = 0; i < wishTypeList.Count; i++)
        {
            if (currWishType == wishTypeList[i] && i < wishTypeList.Count - 1)
            {
                DisableSystemEffectReq req = new DisableSystemEffectReq()
                {
                    SystemType = Protocols.ESystemType.TreasureBox,
                };
                NetworkLogic.SendProto(req, false);
                AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
                DynamicChangeToWish(wishTypeList[i + 1]);
                return;
            }
        }
        Logger.LogError("Wish type list have wrong");
    }

    /// <summary>
    /// Restores the camera detection paused during draws before going back to the previous system.
    /// </summary>
    public void OnClickReturn()
    {
        UISamplePlayerInfoCtrl.Instance.OpenCameraDetection();
        SceneManager.Instance.BackToPrevSystem(); 
    }
    #endregion

    #region 获取装备Sourdecorator

    /// <summary>
    /// Lets this screen be opened as an item source. After the normal initialization, it jumps
    /// straight to the wish named by the caller.
    /// </summary>
    public class TreasureBoxSourceDecorator : AbsModuleInOutDecorator
    {
        private TreasureBoxCtrl treasureBoxCtrl;

        private ItemSourceInfo srcInfo;
        /// <summary>
        /// Keeps the controller only if it really is a TreasureBoxCtrl; otherwise it logs and
        /// leaves the field null.
        /// </summary>
        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            treasureBoxCtrl = ctrl as TreasureBoxCtrl;
            if (treasureBoxCtrl == null)
            {
                Logger.LogError("ctrl can't convert to TreasureBoxCtrl.");
                return;
            }
        }

        /// <summary>
        /// Runs the controller's full async initialization, which includes waiting for the server
        /// info, and then its sync initialization. Only after that does it read ItemSourceInfo from
        /// the first argument. The first internal source id is used as the wish type to cross-fade
        /// to.
        /// </summary>
        public override IEnumerator InitAsync(params System.Object[] args)
        {
            yield return treasureBoxCtrl.StartCoroutine(treasureBoxCtrl.InitAsync(args));
            treasureBoxCtrl.InitSync(args);
            srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
            if (srcInfo.InternalSrcIds.Length > 0)
            {
                treasureBoxCtrl.DynamicChangeToWish(srcInfo.InternalSrcIds[0]);
            }
            

        }
        /// <summary>
        /// Left empty because InitAsync above already calls the controller's InitSync.
        /// </summary>
        public override void InitSync(params System.Object[] args)
        { 

        }
        /// <summary>
        /// Passes teardown to the controller so its cached textures are unloaded.
        /// </summary>
        public override void FinilizeSync()
        {
            treasureBoxCtrl.FinilizeSync();

        }
        public override IEnumerator FinilizeAsync()
        {
            yield return treasureBoxCtrl.StartCoroutine(treasureBoxCtrl.FinilizeAsync());
        }
    }
    #endregion
}
