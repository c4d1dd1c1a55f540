/*
 * Runs a timed memory card-matching mini game for a mini game holder. The intro panel shows first;
 * the start button sends an enter-map request, and a successful reply calls StartGame. InitLevel
 * builds each board from pairs of card ids. OnCardClick pairs clicks through currentId,
 * firstCardItem and secondCardItem, and those fields stay set to block input until a coroutine
 * clears them. A match adds to openedSet and the score. A cleared board runs a mask animation
 * whose start calls StartNextLevel, and the last level or the countdown ending sends the score to
 * the server, whose reply hands the result to the holder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChessGameController : NetworkBehaviour, IMiniGameCtrl
{

    public GameObject GamePanel;
    public GameObject IntrolPanel;
    public UILabel MaxScoreLabel;
    public UILabel RestTimeLabel;
    public UILabel DiamondNumber;
    public UILabel TipsNumberLabel;
    public UILabel PayPassGameLabel;
    public UISprite Mask;
    public UIProgressBar ProcessBar;
    public OtomeButton PauseButton;

    /// <summary>
    /// Shown whenever isPause is true, both from the holder's Pause and from OnPauseClick, and
    /// hidden by InitUI.
    /// </summary>
    public BoxCollider Block;         //用来暂停
    public UIGrid Grid;               //棋盘

    public UI_ChessCardItem TemplateCard;   //棋盘模版

    public float RotateTime = 1.0f;         //翻转时间

    public float DelayTime = 1.0f;          //翻转后延时

    /// <summary>
    /// Update subtracts frame time from this field itself, and StartGame does not set it back.
    /// </summary>
    public float CoolDownTime = 45f;  //45秒

    public float MaskPutDownTime = 1.0f;

    public float MaskWaitTime = 1.0f;

    /// <summary>
    /// Once the remaining seconds drop below this value, the time label starts pulsing, one time
    /// per run.
    /// </summary>
    public int FinalTime = 5;

    public int TipCount = 2;


    public string BackSpriteName;
    /// <summary>
    /// Card pool for every level; InitChessBoard looks up ResName by Id with Find, so the first
    /// entry with a given Id supplies the picture.
    /// </summary>
    public List<ChessCard> list;
    private GridShowInfo<UI_ChessCardItem, ChessCard> gridshow;


    public float MaskStartY = -1114.5f;

    public float MaskEndtY;

    public GameObject Gameover;             //结束ui

    public List<UISprite> Stars;       //分数star

    private IMiniGameHolder gameHolder;

    private UI_ChessCardItem firstCardItem;             //第一次选中的卡牌

    private UI_ChessCardItem secondCardItem;            //第二次选中的卡牌

    /// <summary>
    /// Holds one id per matched pair, because both cards of a pair share an id, so its count is the
    /// number of matched pairs.
    /// </summary>
    private HashSet<int> openedSet;                //处于打开状态的卡牌

    private HashSet<int> AllSet;                   //所有的卡牌

    /// <summary>
    /// Distinct pairs per level, indexed by level, so boards hold 6, 8, 12 and 16 cards.
    /// </summary>
    private int[] levelsData = new int[4] { 3, 4, 6, 8 };   //当前图标数

    private int level;

    private bool isPause = true;

    /// <summary>
    /// -1 means no face-up card is waiting for its partner.
    /// </summary>
    public int currentId = -1;

    private float deltatime;

    private bool IsFinalTimeReached = false;

    public Vector3 layout1 = new Vector3(-104.3f, 51.1f, 0);        //关卡1位置
    public Vector3 layout2 = new Vector3(-154.3f, 60.1f, 0);        //关卡2位置
    public Vector3 layout3 = new Vector3(-166.3f, 154.1f, 0);        //关卡3位置
    public Vector3 layout4 = new Vector3(-177.3f, 199.1f, 0);        //关卡4位置

    private Vector3[] positions;             //图标位置数组

    private int score;                         //分数

    private CinemaGameScoreData m_scoreData;        //分数数组

    /// <summary>
    /// Five entries; RefreshScoreUI reads index grade and grade + 1, so grade must stay at most 3.
    /// </summary>
    private float[] processBarPercent = new[] { 0, 0.204f, 0.473f, 0.742f, 1f };        //进度条在每个分数阶段的比例

    void IMiniGameCtrl.StartGame(IMiniGameHolder gameHolder, params object[] args)
    {
        this.gameHolder = gameHolder;
        gameObject.SetActive(true);
        ShowIntroduction();
    }

    void IMiniGameCtrl.Pause(bool isPause)
    {
        this.isPause = isPause;
        Block.gameObject.SetActive(this.isPause);
    }

    void IMiniGameCtrl.ExitGame()
    {
        gameObject.SetActive(false);
    }


    public void Awake()
    {
        m_scoreData = CinemaGameDB.Instance.Data;

        // Built here so that InitChessBoard can index the board offset by level.
        positions = new[] { layout1, layout2, layout3, layout4 };
    }

    // Use this for initialization
    public void Start()
    {
        isPause = true;

        // OnStartClick only sends a request; the game begins when the enter-map reply arrives.
        AddNetworkHandler(Protocols.ProtoID.CMD_BOYFRIEND_MINIGAMERSLT_RSP, OnMiniGameRsltRsp);
        AddNetworkHandler(Protocols.ProtoID.CMD_BOYFRIEND_ENTERDATINGMAP_RSP, OnEnterDatingMapRsp);

        ShowIntroduction();
    }

    // Update is called once per frame
    public void Update()
    {

        if (!isPause)
        {
            deltatime = Time.deltaTime;

            CoolDownTime -= deltatime;

            // With FinalTime 5, the frame where the time falls to 4.98 starts a 2x ping-pong scale
            // on the label every 0.5 seconds.
            if (!IsFinalTimeReached && CoolDownTime < FinalTime)
            {
                IsFinalTimeReached = true;

                Hashtable para = new Hashtable();
                para.Add("scale", new Vector3(2.0f, 2.0f, 0));
                para.Add("time", 0.5f);
                para.Add("looptype", iTween.LoopType.pingPong);
                iTween.ScaleTo(RestTimeLabel.gameObject, para);
            }

            // OnGameOver deactivates this object, so Update stops and the result is not sent
            // twice.
            if (CoolDownTime < 0)
            {
                CoolDownTime = 0;
                Gameover.SetActive(true);
                OnGameOver();
            }

            // The cast truncates, so 4.7 seconds shows as 4.
            RestTimeLabel.text = (int)CoolDownTime + string.Empty;
        }
    }


    //开始游戏
    private void StartGame()
    {
        GamePanel.SetActive(true);
        IntrolPanel.SetActive(false);

        // Clearing the pause here lets Update start the countdown.
        isPause = false;

        level = 0;
        score = 0;

        InitUI();

        InitLevel(levelsData[level]);
    }

    private void InitUI()
    {
        TipsNumberLabel.text = TipCount + string.Empty;

        Block.gameObject.SetActive(false);

        // Recreated on each start; every card item gets this controller along with its data.
        gridshow = new GridShowInfo<UI_ChessCardItem, ChessCard>(TemplateCard, Grid);

        gridshow.InitCallback = (UI_ChessCardItem show, ChessCard data) =>
        {
            show.InitUI(data, this);

        };

        ProcessBar.value = 0;

        foreach (var star in Stars)
        {
            star.color = Color.grey;
        }
    }

    //开始下一关
    private void StartNextLevel()
    {
        level++;

        // Past the last level nothing is built; TurnUpCard ends the game there instead of calling
        // this.
        if (level < levelsData.Length)
        {
            InitLevel(levelsData[level]);
        }
    }

    //初始化关卡
    private void InitLevel(int count)
    {
        int[] levelArray = null;
        int[] doubleArray = null;
        // With 10 cards in the pool and a count of 6, six random pool indices are picked; with a
        // pool no bigger than count, the whole pool is used.
        if (count < list.Count)
        {
            levelArray = GetRandomArrayInRange(0, list.Count - 1, count);

            doubleArray = new int[levelArray.Length];

            for (int i = 0; i < levelArray.Length; i++)
            {
                doubleArray[i] = list[levelArray[i]].Id;
            }
        }
        else
        {
            doubleArray = new int[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                doubleArray[i] = list[i].Id;
            }
        }

        // Each id is written twice, so every card has exactly one partner.
        int[] shuffledArray = new int[doubleArray.Length * 2];

        System.Array.Copy(doubleArray, 0, shuffledArray, 0, doubleArray.Length);
        System.Array.Copy(doubleArray, 0, shuffledArray, doubleArray.Length, doubleArray.Length);

        shuffledArray = ShuffleArray(shuffledArray);

        InitChessBoard(shuffledArray);

        AllSet = new HashSet<int>(doubleArray.ToArray());
        openedSet = new HashSet<int>();

        // Clears the selection left set by the match that finished the previous board.
        firstCardItem = null;
        secondCardItem = null;

        currentId = -1;
    }

    //随机函数
    private int[] GetRandomArrayInRange(int min, int max, int count)
    {
        // Returns null when the range holds fewer values than asked; InitLevel only calls this
        // with count below the pool size.
        if (max - min + 1 < count)
        {
            return null;
        }

        int[] returnArray = new int[count];

        int[] originalArray = new int[max - min + 1];

        for (int i = 0; i < originalArray.Length; i++)
        {
            originalArray[i] = min + i;
        }

        // Partial shuffle from the end: a value is picked from indices 0 to i - 1 (Unity's int
        // Range excludes the max) and swapped to i so it is not picked again. For min 0, max 4,
        // count 2, picks come from 0..3 and then 0..2.
        for (int i = originalArray.Length - 1; i > originalArray.Length - 1 - count; i--)
        {
            int index = Random.Range(0, i);

            returnArray[originalArray.Length - 1 - i] = originalArray[index];

            int tem = originalArray[index];
            originalArray[index] = originalArray[i];
            originalArray[i] = tem;
        }

        return returnArray;
    }

    //打乱数组
    private int[] ShuffleArray(int[] array)
    {
        // Shuffles the given array in place and returns that same array.
        int index = array.Length - 1;
        int tem = 0;
        int target = 0;

        while (index > 0)
        {
            target = Random.Range(0, index);

            index--;

            tem = array[index];
            array[index] = array[target];
            array[target] = tem;
        }

        return array;
    }

    //初始化棋盘
    private void InitChessBoard(int[] array)
    {
        List<ChessCard> datalist = new List<ChessCard>();
        ChessCard cc;
        for (int i = 0; i < array.Length; i++)
        {
            cc = new ChessCard();
            cc.Id = array[i];
            cc.IsOpen = false;
            cc.ResName = list.Find(m => m.Id == array[i]).ResName;
            datalist.Add(cc);
        }

        int count = datalist.Count;

        // 6 cards give 3 per row (6 % 4 is 2); 8, 12 and 16 cards give 4 per row.
        if (count % 4 == 0)
        {
            Grid.maxPerLine = 4;
        }
        else if (count % 3 == 0)
        {
            Grid.maxPerLine = 3;
        }

        Grid.transform.localPosition = positions[level];

        UI_CommonLogic.ShowScrollGrid(gridshow, datalist);
    }

    //展现一个卡牌
    private void OpenAndCover(UI_ChessCardItem uI_ChessCardItem)
    {
        // Opening takes 2 * RotateTime and the cover starts at 2 * RotateTime + DelayTime, so the
        // face stays shown for DelayTime.
        OpenCard(uI_ChessCardItem);
        CoverCard(uI_ChessCardItem);
    }

    //盖住一个卡牌
    private void CoverCard(UI_ChessCardItem uI_ChessCardItem)
    {
        {
            // Turns the card edge-on, and at that point ShowBack is sent to the card object so the
            // picture swaps while it is invisible.
            Hashtable para = new Hashtable();
            para.Add("rotation", new Vector3(0, 90.0f, 0));
            para.Add("time", RotateTime);
            para.Add("delay", 2.0f * RotateTime + DelayTime);
            para.Add("islocal", true);
            para.Add("oncomplete", "ShowBack");            //旋转的一半改变贴图
            iTween.RotateTo(uI_ChessCardItem.gameObject, para);
        }
        {
            // Starts when the first turn ends (3 * RotateTime + DelayTime) and finishes at 4 *
            // RotateTime + DelayTime, the wait TurnBackCard uses.
            Hashtable para = new Hashtable();
            para.Add("amount", new Vector3(0, -90.0f, 0));
            para.Add("time", RotateTime);
            para.Add("islocal", true);
            para.Add("delay", 3.0f * RotateTime + DelayTime);
            iTween.RotateAdd(uI_ChessCardItem.gameObject, para);
        }
    }

    //展现卡牌
    private void OpenCard(UI_ChessCardItem uI_ChessCardItem)
    {
        {
            // Turns edge-on in RotateTime, swaps to the face through ShowFront, then the second
            // tween turns back, finishing at 2 * RotateTime.
            Hashtable para = new Hashtable();
            para.Add("rotation", new Vector3(0, 90.0f, 0));
            para.Add("time", RotateTime);
            para.Add("islocal", true);
            para.Add("oncomplete", "ShowFront");            //旋转的一半改变贴图
            iTween.RotateTo(uI_ChessCardItem.gameObject, para);
        }
        {
            Hashtable para = new Hashtable();
            para.Add("amount", new Vector3(0, -90.0f, 0));
            para.Add("time", RotateTime);
            para.Add("islocal", true);
            para.Add("delay", RotateTime);
            iTween.RotateAdd(uI_ChessCardItem.gameObject, para);
        }
    }

    //翻转回去
    private IEnumerator TurnBackCard()
    {
        // With RotateTime 1 and DelayTime 1 this waits 5 seconds, until both cards finish
        // covering; until then OnCardClick ignores clicks.
        yield return new WaitForSeconds(4 * RotateTime + DelayTime);

        firstCardItem = null;
        secondCardItem = null;
    }

    //标识为消除
    private IEnumerator TurnUpCard()
    {
        // Waits for the second card's open animation (2 * RotateTime) before the match counts.
        yield return new WaitForSeconds(2 * RotateTime);

        openedSet.Add(firstCardItem.data.Id);

        score += m_scoreData.LevelScore[level];

        RefreshScoreUI();

        // When the board is cleared the selection is left set, so clicks stay blocked until
        // InitLevel resets it for the next board.
        if (openedSet.Count == AllSet.Count)            //如果已经全部选中，再一个关卡
        {
            if (level == levelsData.Length - 1)          //各分数还有最后一个分数那就直接结束
            {
                Logger.Log("GameOver");

                OnGameOver();
            }
            else
            {
                PutDownMask();
            }
        }
        else
        {
            firstCardItem = null;
            secondCardItem = null;
        }
    }

    /// <summary>
    /// 把mask放下去
    /// </summary>
    private void PutDownMask()
    {
        {
            // Both positions are taken from where the mask is when this is called: the first tween
            // moves it down 1000 units.
            Hashtable para = new Hashtable();
            para.Add("position", Mask.gameObject.transform.localPosition + new Vector3(0, -1000, 0));
            para.Add("time", MaskPutDownTime);
            para.Add("islocal", true);
            iTween.MoveTo(Mask.gameObject, para);
        }
        {
            // After MaskPutDownTime + MaskWaitTime it travels back; onstart runs StartNextLevel on
            // this controller as the return begins.
            Hashtable para = new Hashtable();
            para.Add("position", Mask.gameObject.transform.localPosition + new Vector3(0, -1000, 0));
            para.Add("time", MaskPutDownTime);
            para.Add("islocal", true);

            para.Add("path", new[]{
                Mask.gameObject.transform.localPosition + new Vector3(0, -1000, 0),
                Mask.gameObject.transform.localPosition,
            });

            para.Add("delay", MaskPutDownTime + MaskWaitTime);

            para.Add("onstart", "StartNextLevel");

            para.Add("onstarttarget", gameObject);

            iTween.MoveTo(Mask.gameObject, para);
        }
    }

    //游戏结束
    private void OnGameOver()
    {
        Protocols.MiniGameRsltReq miniGameRsltReq = new Protocols.MiniGameRsltReq();
        miniGameRsltReq.boyFriendID = 1;
        miniGameRsltReq.miniGameType = Protocols.MiniGameType.CinemaMatchy;
        miniGameRsltReq.score = score;
        NetworkLogic.SendProto(miniGameRsltReq);
        // Hides the game so the timer in Update stops.
        gameObject.SetActive(false);
    }

    //刷新分数UI
    private void RefreshScoreUI()
    {
        // Example with GradeScore {0, 100, 200, 300, 400} and score 150: grade is 1, star 0 turns
        // white, and the bar is 0.204 + 50 / 100 * 0.269 = 0.3385.
        int grade = GetGradeByScore();

        if (grade > 0)
        {
            // Stars only turn white here; InitUI greys them all again.
            Stars[grade - 1].color = Color.white;
        }

        float nextProcess = 0;

        int BaseScore = m_scoreData.GradeScore[grade];

        float gap = processBarPercent[grade + 1] - processBarPercent[grade];     //百分比的间隔

        if (grade < m_scoreData.GradeScore.Count - 1)      //如果不是最后一个分数
        {
            nextProcess = processBarPercent[grade] + (score - BaseScore) * 1f / (m_scoreData.GradeScore[grade + 1] - BaseScore) * gap;
        }
        else
        {
            nextProcess = 1;
        }

        ProcessBar.value = Mathf.Clamp01(nextProcess);
    }

    private void ShowIntroduction()
    {
        GamePanel.SetActive(false);
        IntrolPanel.SetActive(true);
    }

    //通过分数获取等级
    private int GetGradeByScore()
    {
        int grade = 0;

        // Grade is the last index below Count - 1 whose threshold the score strictly exceeds; a
        // score equal to a threshold does not reach it, and the result is 0 when none is exceeded.
        for (int i = 0; i < m_scoreData.GradeScore.Count - 1; i++)
        {
            if (score > m_scoreData.GradeScore[i])
            {
                grade = i;
            }
        }

        return grade;
    }

    #region 界面事件
    //提示事件
    public void OnTipsBtnClick()
    {
        if (TipCount > 0)
        {
            // The tip is used up even when no unmatched pair is left.
            TipCount -= 1;

            TipsNumberLabel.text = TipCount + string.Empty;

            HashSet<int> leftSet = new HashSet<int>(AllSet);
            leftSet.ExceptWith(openedSet);           //做差集

            if (leftSet.Count > 0)
            {
                int index = 0;
                int target = 0;

                // Picks one unmatched id at random.
                int[] targets = leftSet.ToArray();
                index = Random.Range(0, targets.Length - 1);

                target = targets[index];

                int count = 0;                  //最多做2次
                for (int i = 0; i < gridshow.CachedItemCtrls.Count; i++)
                {
                    // Each id sits on exactly two cards, so the loop stops after flipping both.
                    if (count == 2)
                    {
                        break;
                    }

                    var item = gridshow.CachedItemCtrls[i];
                    if (item.data.Id == target)
                    {
                        {
                            OpenAndCover(item);
                        }
                        count++;
                    }
                }
            }
            else
            {
                Logger.LogWarning(" All Card Have TurnUp ");
            }
        }
    }

    //卡牌点击
    public void OnCardClick(UI_ChessCardItem uI_ChessCardItem)
    {
        // Both selections set means a match or miss is still resolving.
        if (firstCardItem != null && secondCardItem != null)
        {
            return;
        }

        // A card whose pair is already matched takes no further clicks.
        if (openedSet.Contains(uI_ChessCardItem.data.Id))
        {
            return;
        }

        // No card waiting: flip this one and remember it.
        if (currentId == -1)                                    //原先没有卡牌
        {
            OpenCard(uI_ChessCardItem);          //开启当前

            currentId = uI_ChessCardItem.data.Id;

            firstCardItem = uI_ChessCardItem;
        }
        else if (currentId != uI_ChessCardItem.data.Id)         //原先卡牌不是当前打开的卡牌
        {
            // A miss: this card shows briefly, and both cards cover on the same timing, since
            // cover delays count from now.
            OpenAndCover(uI_ChessCardItem);                     //先打开再翻转

            if (firstCardItem != null)
            {
                CoverCard(firstCardItem);                               //先前的卡牌翻转回去
            }

            StartCoroutine(TurnBackCard());

            currentId = -1;

            secondCardItem = uI_ChessCardItem;
        }
        else if (currentId == uI_ChessCardItem.data.Id && firstCardItem != uI_ChessCardItem)  //如果原先的卡牌是当前打开的卡牌，并且不是自身则匹配
        {
            currentId = -1;

            secondCardItem = uI_ChessCardItem;

            OpenCard(uI_ChessCardItem);

            StartCoroutine(TurnUpCard());
        }
    }

    //暂停事件
    public void OnPauseClick()
    {
        // Toggles the same flag that the holder's Pause sets.
        isPause = !isPause;

        Block.gameObject.SetActive(isPause);
    }

    //开始游戏
    public void OnStartClick()
    {
        Protocols.EnterDatingMapReq reqMsg = new Protocols.EnterDatingMapReq();
        reqMsg.MapId = 2;
        NetworkLogic.SendProto(reqMsg);
    }

    //返回
    public void OnBackClick()
    {
        // Destroys the whole game object instead of hiding it.
        Destroy(gameObject);
    }
    #endregion
    #region 网络事件
    public void OnMiniGameRsltRsp(Protocols.Protocol proto)
    {
        var rsp = NetworkLogic.ParseProtocol<Protocols.MiniGameRsltRsp>(proto);

        // On success a confirm tip shows the grade; only its confirm callback returns the result
        // to the holder.
        if (rsp.errorCode == 0)
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, rsp.grade.ToString(), () =>
            {
                gameHolder.GameOver(rsp);
            });
        }
    }

    public void OnEnterDatingMapRsp(Protocols.Protocol proto)
    {

        var rsp = NetworkLogic.ParseProtocol<Protocols.EnterDatingMapRsp>(proto);

        if (rsp == null)
        {
            return;
        }

        // Only a zero error code starts the game; otherwise the intro stays up.
        if (rsp.ErrCode == 0)
        {
            StartGame();
        }
    }
    #endregion
}
