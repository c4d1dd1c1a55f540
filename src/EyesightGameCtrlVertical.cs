/*
 * Runs a timed pick-the-right-item mini-game. StartGame resets the state and builds a display
 * actor, OnClickStart asks the server to enter, and a successful EnterDatingMapRsp starts the
 * per-second game timer and loads the first level. Each level slides the camera and item grid one
 * way, dresses the actor in the level's items, fills the grid with one right item among wrong
 * ones, and then slides back and resumes the timers. JudgeItem scores a right pick and loads the
 * next level, while a wrong pick costs one HP. Running out of HP or game time sends the score, and
 * the reply goes to the holder's GameOver. isGameStart gates all per-frame work, and both timers
 * stay paused while the camera is sliding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class EyesightGameCtrlVertical : NetworkBehaviour, IMiniGameCtrl
{
    /// <summary>
    /// The same name is used to create the role in PrepareActor and to remove it in ExitGame and
    /// OnDestroy, so all three must agree.
    /// </summary>
    private const string ACTOR_NAME = "eyesightGameActor";
    private const string ACTOR_ANIMATOR_NAME = "Hall";

    [SerializeField] private GameObject MiniGameTips;
    [SerializeField] private GameObject MiniGameScence;
    [SerializeField] private GameObject MiniGameShield;


    [SerializeField] private UILabel MaxScoreDisplay;
    public int MaxHintNumber = 3;
    public int MaxHP = 3;
    public int MaxTime = 45;
    public float HintTime = 10f;
    /// <summary>
    /// Number of levels drawn from one difficulty before LoadNextLevel moves up to the next
    /// difficulty.
    /// </summary>
    public int MaxRepeatedNumber = 5;

    [SerializeField] private UILabel CountDownDisplay;
    [SerializeField] private TweenScale CountDownTweenpos;

    [SerializeField] private UILabel hardLevelCountDownDisplay;


    [SerializeField] private UILabel HPDisplay;
    [SerializeField] private UILabel HintNumberDisplay;
    [SerializeField] private TweenScale HintTweenpos;

    [SerializeField] private UILabel DiamondDisplay;

    [SerializeField] private UIGrid itemGrid;
    [SerializeField] private UIEyesightGameItemShow itemPrefab;

    [SerializeField] private GameObject PauseMask;

    [SerializeField] private Camera PlayerCamear;
    /// <summary>
    /// Holds two x thresholds rather than a position. The outgoing slide stops once the camera's
    /// local x is below x, and the return slide stops once it exceeds y.
    /// </summary>
    public Vector2 CamearPos = new Vector2(-650,-100f);
    public float CamearSpeed = 2f;

    private RoleCreation.Actor showActor;

    private EyesightGameLevelData levelData;
    /// <summary>
    /// Counts the levels played at the current difficulty; it is reset when the difficulty rises.
    /// </summary>
    private int repeatedNumber = 0;

    private int HP;
    private int score;
    private int maxScore;

    private int hintNumber;

    /// <summary>
    /// A false value means that slide is pending. Both flags start true, so nothing moves before
    /// the first level is loaded.
    /// </summary>
    private bool isCamearMoveToLeftEnd = true;
    private bool isCamearMoveToRightEnd = true;

    private List<EyesightGameLevelData> levelList;

    private Timer.TimerHandler timerHandler;
    private Timer.TimerHandler hardLevelTimerHandler;

    /// <summary>
    /// Seconds left in the whole game, decremented by the timerHandler ticks.
    /// </summary>
    private int levelCountDown;
    /// <summary>
    /// Seconds until the hint button pulses; any pick resets it.
    /// </summary>
    private float hintCountDown;

    /// <summary>
    /// Per-level time limit, held one above the configured value (see LoadNextLevel).
    /// </summary>
    private int hardLevelCountDown;

    /// <summary>
    /// Reset positions restored by InitGame, because every slide moves the grid and the camera.
    /// </summary>
    private Vector3 itemInitialPos = new Vector3(800, 327, 0);
    private Vector3 playerCamearInitialPos = new Vector3(-700f, 427f, 0f);

    private GridShowInfo<UIEyesightGameItemShow, ItemData> gridShowInfo = null;

    private bool isGameStart;

    private GameObject mTempPlayer;

    #region Protocol
    /// <summary>
    /// Only error code 0 starts play. The level loaded here immediately pauses both timers until
    /// the first return slide finishes.
    /// </summary>
    public void OnEnterDatingMapRsp(Protocol proto)
    {
        var enterDatingMapRsp = NetworkLogic.ParseProtocol<EnterDatingMapRsp>(proto);
        if (enterDatingMapRsp == null)
            return;

        if ((int)enterDatingMapRsp.ErrCode == 0)
        {
            MiniGameScence.SetActive(true);
            MiniGameTips.SetActive(false);
            timerHandler = Timer.RegSchedule(1, MaxTime, 1, UpdateTime);
            hintCountDown = HintTime;
            isGameStart = true;

            LoadNextLevel();
            PlayerCamear.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The result dialog must be confirmed before the shield goes up and the holder receives the
    /// result.
    /// </summary>
    public void OnMiniGameRsltRsp(Protocol proto)
    {
        var miniGameRsltRsp = NetworkLogic.ParseProtocol<MiniGameRsltRsp>(proto);
        if ((int)miniGameRsltRsp.errorCode == 0)
        {
            string tips = string.Format(GameConstDB.Instance.GetConstByKey("AwardSpecialDes"), miniGameRsltRsp.grade.ToString());
            TipsManager.Instance.ShowTips(TipsType.Sure, tips, () =>
            {
                MiniGameShield.SetActive(true);
                gameHolder.GameOver(miniGameRsltRsp);
            });
        }
    }
    #endregion

    #region InitGame
    /// <summary>
    /// Restores everything a previous run changed: positions, HP, score, hints, countdown, level
    /// state and the labels that show them. The best score is read from the stored high score for
    /// this game type.
    /// </summary>
    private void InitGame()
    {
		MiniGameShield.SetActive(false);
        MiniGameScence.SetActive(false);
		MiniGameTips.SetActive(true);

        itemGrid.transform.localPosition = itemInitialPos;
        PlayerCamear.transform.localPosition = playerCamearInitialPos;

        HP = MaxHP;
        score = 0;
        hintNumber = MaxHintNumber;

        repeatedNumber = 0;

        levelCountDown = MaxTime;

        levelData = null;

		maxScore = NetDataManager.GetNetDatas<BoyFriendNetworkDB>(NetDataType.BoyFriend).GetHighestMiniGameScore(MiniGameType.MallPicky);

        HPDisplay.text = HP.ToString();
        HintNumberDisplay.text = hintNumber.ToString();
        HintNumberDisplay.transform.parent.gameObject.SetActive(true);
        CountDownDisplay.text = levelCountDown.ToString();
        MaxScoreDisplay.text = maxScore.ToString();
        DiamondDisplay.text = GameMainController.Instance.MainActorAttr.Diamond.ToString();

        PlayerCamear.gameObject.SetActive(false);
       
        levelList = new List<EyesightGameLevelData>();

        // The actor is built asynchronously, so showActor and mTempPlayer stay unset until the
        // coroutine finishes.
        PrepareActor();
    }
    
    private void PrepareActor()
    {
        RoleCreation.CharacterOrder order = new RoleCreation.CharacterOrder
        {
            actorType = CharacterType.Player,
            RoleType = RoleType.Assemble,
            RoleName = ACTOR_NAME,
            Sex = SexType.Female
        };
        StartCoroutine(CreteActor(order));
    }

    /// <summary>
    /// Advances the role loader one step per frame until it completes, then switches the actor to
    /// free dress-up mode and keeps its body object for pause hiding.
    /// </summary>
    IEnumerator CreteActor(RoleCreation.CharacterOrder order)
    {
        var loader = RoleCreation.RoleManager.Instance.CreateRole(order);
        while (loader.MoveNext())
            yield return null;
        showActor = loader.GetRole as RoleCreation.Actor;
        showActor.SetDressUpMode(PlayerEquipMode.Free);//free, 方便自定义时装显示
        showActor.InitCloths();
        mTempPlayer = loader.GetRole.Body;
    }


    /// <summary>
    /// Keys the equipment by item type, so two items of the same type make Dictionary.Add throw.
    /// Once dressing finishes, it clears the flag that starts the return slide.
    /// </summary>
    IEnumerator ProcessItemUse(List<int> equips)
    {
        Dictionary<ItemType, FittingItemInfo> equipsDic = new Dictionary<ItemType, FittingItemInfo>();
        foreach (var equip in equips)
        {
            var fittingInfo = new FittingItemInfo(equip);
            equipsDic.Add(fittingInfo.type, fittingInfo);
        }

        yield return StartCoroutine(showActor.DressTargetCloths(equipsDic));

        isCamearMoveToRightEnd = false;
    }
    #endregion

    #region Logic
    /// <summary>
    /// Builds the grid for the current level. It draws GetNumberByLevel - 1 distinct wrong items at
    /// random, removing each one from the pool so it can't repeat, then inserts the right item at a
    /// random index. For example, a count of 4 draws 3 wrong items, and Random.Range(0, 3) places
    /// the right item at index 0, 1 or 2.
    /// </summary>
    private void RefreshItemGrid()
    {
        if (gridShowInfo == null)
        {
            gridShowInfo = new GridShowInfo<UIEyesightGameItemShow, ItemData>(itemPrefab, itemGrid);
        }

        gridShowInfo.InitCallback = (ctrl, initData) =>
        {
            ctrl.Show(initData,this);
            ctrl.gameObject.SetActive(true);
        };

        List<int> itemIdList = new List<int>();

        foreach (var id in levelData.WrongItem)
        {
            itemIdList.Add(id);
        }

        List<int> mixedIdList = new List<int>();
        for (int i = 0; i < EyesightGameLevelScoreDB.Instance.GetNumberByLevel(levelData.Level) - 1; i++)
        {
            int num = UnityEngine.Random.Range(0, itemIdList.Count);
            mixedIdList.Add(itemIdList[num]);
            itemIdList.Remove(itemIdList[num]);
        }
        mixedIdList.Insert(UnityEngine.Random.Range(0, mixedIdList.Count), levelData.RightItem);
        List<ItemData> itemList = new List<ItemData>();

        foreach (var id in mixedIdList)
        {
            itemList.Add(ItemDB.Instance.GetItemById(id));
        }

        // The UI grid is filled from item data looked up by id, in the mixed order.
        UI_CommonLogic.ShowScrollGrid<UIEyesightGameItemShow, ItemData>(gridShowInfo, itemList);

    }

    /// <summary>
    /// The first call uses difficulty 1. After MaxRepeatedNumber levels at a difficulty below 5, it
    /// switches to the next difficulty and resets the counter. With MaxRepeatedNumber 5, the sixth
    /// level comes from difficulty 2. Levels are taken without replacement. When the list is empty,
    /// only an error is logged and the old levelData stays.
    /// </summary>
    private void LoadNextLevel()
    {
        if (levelData == null)
        {
            GetLevelList(1);
        }
        else if(repeatedNumber >= MaxRepeatedNumber && levelData.Level < 5)
        {
            levelList.Clear();
            GetLevelList(levelData.Level + 1);
            repeatedNumber = 0;
        }

        if (levelList.Count > 0)
        {
            int num = UnityEngine.Random.Range(0, levelList.Count);
            levelData = levelList[num];
            levelList.Remove(levelList[num]);
            repeatedNumber++;
            hardLevelCountDownDisplay.gameObject.SetActive(false);

            // The previous level's timer is removed before a new one is made, so only one
            // per-level timer ever ticks.
            if (hardLevelTimerHandler != null)
            {
                hardLevelTimerHandler.RemoveTimer();
            }
            hardLevelCountDown = EyesightGameLevelScoreDB.Instance.GetTimeByLevel(levelData.Level);
            if (hardLevelCountDown > 0)
            {
                // Adds one because UpdateHardLevelTimer decrements before displaying. A configured
                // 10 becomes 11, so the first tick shows 10. A value of 0 or less means the level
                // has no time limit.
                hardLevelCountDown++;
                hardLevelTimerHandler = Timer.RegSchedule(0, hardLevelCountDown, 1, UpdateHardLevelTimer);
            }
            else
            {
                hardLevelTimerHandler = null;
            }

            // Starts the outgoing slide and holds both timers until the return slide finishes.
            isCamearMoveToLeftEnd = false;
            PauseAllTimerHandler();
        }
        else
        {
            Logger.LogError("Insufficient level, please check the configuration table");
        }     
    }

    private void GetLevelList(int difficulty)
    {
        levelList = EyesightGameLevelDB.Instance.GetDataByLevel(difficulty);
    }
		
    /// <summary>
    /// Any pick resets the hint countdown and stops the hint pulse. A right pick adds the level's
    /// score, updates the best score live and advances; a wrong pick goes to HandleWarning.
    /// </summary>
    public bool JudgeItem(int id)
    {
        hintCountDown = HintTime;
        if (HintTweenpos)
        {
            StopTweenScale(HintTweenpos);
        }
        if(id == levelData.RightItem)
        {
            score += EyesightGameLevelScoreDB.Instance.GetScoreByLevel(levelData.Level);
            if(score > maxScore)
            {
                maxScore = score;
                MaxScoreDisplay.text = maxScore.ToString();
            }
            LoadNextLevel();
            return true;
        }
        else
        {
            HandleWarning();
            return false;
        }
    }

    private void HandleWarning()
    {
        // HP is decremented before it is displayed, and reaching 0 ends the game.
        HPDisplay.text = (--HP).ToString();             
        if (HP <= 0)
        {
            EndMiniGame();
        }           
    }

    /// <summary>
    /// One tick per second. In the last five seconds, the countdown label pulses.
    /// </summary>
    private void UpdateTime()
    {
        levelCountDown--;
        CountDownDisplay.text = levelCountDown.ToString();
        if (levelCountDown <= 0)
        {
            EndMiniGame();
        }
        else if(levelCountDown <= 5)
        {
            PlayTweenScale(CountDownTweenpos, 0.5f);
        }
    }

    /// <summary>
    /// The label appears only on the first tick. When the time runs out, the level is skipped by
    /// loading the next one without costing HP.
    /// </summary>
    private void UpdateHardLevelTimer()
    {
        if (!hardLevelCountDownDisplay.gameObject.activeSelf)
        {
            hardLevelCountDownDisplay.gameObject.SetActive(true);
        }
        hardLevelCountDown--;
        hardLevelCountDownDisplay.text = hardLevelCountDown.ToString();
        if (hardLevelCountDown <= 0)
        {
            LoadNextLevel();
        }
    }
        
    /// <summary>
    /// The camera and the grid move together by the same step. The outgoing slide's end dresses the
    /// actor and fills the grid. Dressing then starts the return slide, whose end resumes the
    /// timers.
    /// </summary>
    private void UpdatePlayerCamear()
    {
        if (!isCamearMoveToLeftEnd)
        {
            PlayerCamear.transform.Translate(Vector3.right * Time.deltaTime * CamearSpeed);
            itemGrid.transform.Translate(Vector3.right * Time.deltaTime * CamearSpeed);
            var curPos = PlayerCamear.transform.localPosition;
            if (curPos.x < CamearPos.x)
            {
                isCamearMoveToLeftEnd = true;
                StartCoroutine(ProcessItemUse(levelData.PlayerItem));
                RefreshItemGrid();
            }
        }

        if (!isCamearMoveToRightEnd)
        {
            PlayerCamear.transform.Translate(Vector3.left * Time.deltaTime * CamearSpeed);
            itemGrid.transform.Translate(Vector3.left * Time.deltaTime * CamearSpeed);
            if (PlayerCamear.transform.localPosition.x > CamearPos.y)
            {
                isCamearMoveToRightEnd = true;
                ReplayAllTimerHandler();
            }
        }
    }

    private void EndMiniGame()
    {
        // The isGameStart guard keeps HP loss and timeout from both sending a result, and it also
        // blocks sending while paused.
        if (isGameStart)
        {
            isGameStart = false;
            PauseAllTimerHandler();

            MiniGameRsltReq req = new MiniGameRsltReq();
            req.boyFriendID = curBoyfriendId;
            req.miniGameType = MiniGameType.MallPicky;
            req.score = score;
            NetworkLogic.SendProto(req);
        }
    }

    private void PauseAllTimerHandler()
    {
        if (timerHandler != null)
        {
            timerHandler.Pause();
        }
        if (hardLevelTimerHandler != null)
        {
            hardLevelTimerHandler.Pause();
        }
    }

    private void ReplayAllTimerHandler()
    {
        if (timerHandler != null)
        {
            timerHandler.Replay();
        }
        if (hardLevelTimerHandler != null)
        {
            hardLevelTimerHandler.Replay();
        }
    }

    private void RemoveAllTimerHandler()
    {
        if (timerHandler != null)
        {
            timerHandler.RemoveTimer();
        }
        if (hardLevelTimerHandler != null)
        {
            hardLevelTimerHandler.RemoveTimer();
        }
    }

    #endregion

    #region UIEvent

    public void OnClickStart()
	{
        EnterDatingMapReq req = new EnterDatingMapReq();
        // The response to this request, handled in OnEnterDatingMapRsp, is what actually starts
        // play.
        req.MapId = 1;
        NetworkLogic.SendProto(req);
	}
				
    public void OnClickRank()
    {
        gameHolder.ShowRank();
    }

    /// <summary>
    /// Clearing isGameStart stops the hint countdown and the camera slides in Update. Both pulse
    /// tweens are settled at normal scale, and the actor body is hidden.
    /// </summary>
    public void OnClickPause()
    {
        PauseMask.SetActive(true);
        PauseAllTimerHandler();
        isGameStart = false;
        StopTweenScale(HintTweenpos);
        StopTweenScale(CountDownTweenpos);
        mTempPlayer.SetActive(false);
    }

    public void OnClickContinue()
    {     
        ReplayAllTimerHandler();
        PauseMask.SetActive(false);
        isGameStart = true;
        mTempPlayer.SetActive(true);
    }
		
    /// <summary>
    /// Sends CheckHint with the right item's id to every component under the grid. The hint button
    /// group is hidden once no hints remain.
    /// </summary>
    public void OnClickHint()
    {
        hintNumber--;
        HintNumberDisplay.text = hintNumber.ToString();
        itemGrid.gameObject.BroadcastMessage("CheckHint",levelData.RightItem);
        if(hintNumber == 0)
        {
            HintNumberDisplay.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A cost of at least 10 diamonds is required. After confirmation, the run is stopped and
    /// timers are paused before the pay-to-pass request is sent.
    /// </summary>
    public void OnClickPerfect()
    {
        TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("Mini_Game_Confirm_Perfect"), () => {
            if (GameMainController.Instance.MainActorAttr.Diamond < 10)
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NotEnoughDiamond"));
                return;
            }                
            if (isGameStart)
            {
                isGameStart = false;
                PauseAllTimerHandler();
                PayPassMiniGameReq req = new PayPassMiniGameReq();
                req.boyFriendID = curBoyfriendId;
                req.miniGameType = MiniGameType.MallPicky;
                NetworkLogic.SendProto(req);
            }
        });
    }

    public void OnClickQuit()
    {
        TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("QuitTips"), () =>
        {
                ExitGame();
        });
    }
    #endregion

    void Start()
    {
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_MINIGAMERSLT_RSP, OnMiniGameRsltRsp);
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_ENTERDATINGMAP_RSP, OnEnterDatingMapRsp);
    }

    void Update()
    {
        // While the game is running, the hint pulses every HintTime seconds without a pick, and
        // the slides advance.
        if (isGameStart)
        {
            hintCountDown -= Time.deltaTime;
        } 
        if(hintCountDown <= 0f && isGameStart)
        {
            PlayTweenScale(HintTweenpos,0.5f);
            hintCountDown = HintTime;
        }
        if (isGameStart)
        {
            UpdatePlayerCamear();
        }
    }

    /// <summary>
    /// Does the same cleanup as ExitGame, so a destroyed controller leaves no timers or display
    /// role behind.
    /// </summary>
    void OnDestroy()
    {
        RemoveAllTimerHandler();
        RoleCreation.RoleManager.Instance.RemoveRole(RoleType.Assemble, ACTOR_NAME);
    }

    /// <summary>
    /// Pulses between full size and 80% size in ping-pong.
    /// </summary>
    private void PlayTweenScale(TweenScale tweenScale, float duration)
    {
        tweenScale.from = Vector3.one;
        tweenScale.to = Vector3.one * 0.8f;
        tweenScale.style = UITweener.Style.PingPong;
        tweenScale.duration = duration;
        tweenScale.Play(true);
    }

    /// <summary>
    /// With from and to both at one, a single play leaves the target steady at normal scale.
    /// </summary>
    private void StopTweenScale(TweenScale tweenScale)
    {
        tweenScale.from = Vector3.one;
        tweenScale.to = Vector3.one;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.Play(true);
    }
		
    #region 参加新API前遗留接口方法

    /// <summary>
    /// Set by StartGame. The boyfriend id is sent with the result and pay-to-pass requests.
    /// </summary>
    IMiniGameHolder gameHolder = null;
    int curBoyfriendId = 0;

    public void StartGame(IMiniGameHolder gameHolder, params object[] args)
    {
        this.gameHolder = gameHolder;
        // The first argument is parsed as the boyfriend id.
        curBoyfriendId = GlobalFunc.ArgsParse<int>(0, args);
        gameObject.SetActive(true);
        InitGame();
    }

    /// <summary>
    /// Maps the holder's pause state onto the pause and continue button handlers.
    /// </summary>
    public void Pause(bool isPause)
    {
        if (isPause)
        {
            OnClickPause();
        }
        else
        {
            OnClickContinue();
        }
    }

    public void ExitGame()
    {
        RemoveAllTimerHandler();
        RoleCreation.RoleManager.Instance.RemoveRole(RoleType.Assemble, ACTOR_NAME);
        gameObject.SetActive(false);
    }
    #endregion
}
