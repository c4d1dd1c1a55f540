/*
 * Runs the match (PK) scene: it registers handlers for the enter, start, end, buy-times and
 * times-update messages, keeps the latest EnterPkRsp in PKData, and switches between the main,
 * matching and rank panels, one at a time, because each show path calls InitHide first. InitSync
 * either asks for scene data or, when the state is already Match, sends the saved start request at
 * once. Panels reach this controller through the static Instance, so it must be set before they
 * read the rank text, SpecialBG or CameraCtrl.
 */
using UnityEngine;
using System.Collections;
using RoleCreation;
using Protocols;

public class MatchController : UiLogicBase
{
    public static MatchController Instance = null;
    public MatchMainController MainUI;
    public MatchShowController MatchingUI;
    public MatchRankController RankUI;
    public Match3DCameraController CameraCtrl;
    public MatchSpecialBG SpecialBG;

    /// <summary>
    /// Ranks up to and including this value show as numbers; larger ranks fall back to a
    /// percentage.
    /// </summary>
    public int ShowRankNum = 20;

    public EnterPkRsp PKData
    {
        get;
        set;
    }

    public string OpponentName
    {
        get;
        set;
    }

    string PRE = string.Empty;
    /// <summary>
    /// The prefix is re-read on each call, and a missing constant gives an empty prefix. Example
    /// with ShowRankNum 20: rank 5 shows "5", rank 150 with percent 12 shows the prefix then "12%",
    /// and rank 0 shows "-". Needs PKData set first.
    /// </summary>
    public string GetRankShowText()
    {
        PRE = GameConstDB.Instance.GetConstByKey("MatchPre") == null ? string.Empty : GameConstDB.Instance.GetConstByKey("MatchPre");
        return PKData.rank != 0 ? ((PKData.rank <= ShowRankNum) ? PKData.rank.ToString() : PRE + PKData.percent + '%') : "-";
    }

    protected override GameScene CurLogicScene
    {
        get
        {
            return GameScene.Match;
        }
    }

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_COMPETITION_ENTERPK_RSP, OnEnterPKRsp);
        AddNetworkHandler(ProtoID.CMD_COMPETITION_STARTPK_RSP, OnStartMatchRsp);
        AddNetworkHandler(ProtoID.CMD_COMPETITION_ENDPK_RSP, OnEndPKRsp);
        AddNetworkHandler(ProtoID.CMD_COMPETITION_BUYPKTIMES_RSP, OnAddTimesRsp);
        AddNetworkHandler(ProtoID.CMD_COMPETITION_PKTIMES_NTF, OnUpdateTimes);
    }

    private void OnUpdateTimes(Protocol msgEntry)
    {
        PkTimesUpdateNtf ntf = NetworkLogic.ParseProtocol<PkTimesUpdateNtf>(msgEntry);
        // Ignored until an enter response has filled PKData; the main panel is redrawn only while
        // active, otherwise it picks up the counts on its next Show.
        if (ntf != null && PKData != null)
        {
            PKData.pkTimes = ntf.times;
            PKData.buyTimes = ntf.buyTimes;

            if (MainUI != null && MainUI.gameObject.activeSelf)
                MainUI.UpdateMatchTimes(PKData);
        }
    }

    private void OnEndPKRsp(Protocol msgEntry)
    {
        EndPkRsp ntf = msgEntry.GetBody() as EndPkRsp;
        if (ntf != null && MatchingUI != null)
        {
            // The result is only cached on the matching panel; this handler displays nothing.
            MatchingUI.CacheEndPKData(ntf);
        }
    }

    private void OnStartMatchRsp(Protocol msgEntry)
    {
        StartPkRsp ntf = msgEntry.GetBody() as StartPkRsp;
        if (ntf != null)
        {
            if (ntf.error == RetCode.RetSucceed)
            {
                ShowMatchingUI(ntf);
                LoadingManager.Instance.Hide(LoadingType.General, true);
            }
            else
            {
                // On failure the error is shown and the main screen is rebuilt through
                // ReloadMainUI.
                GlobalFunc.ShowNetworkError(ntf.error);
                // Back to the main screen, as after a duel (MatchResultController ShowMainUI).
                ReloadMainUI();
            }
        }
    }

    public override void InitSync(object[] initDatas)
    {
        if (Instance == null)
        {
            Instance = this;
        }
        m_CanHideLoading = false;
        BackgroundManager.EnableModelCamera = false;
        // A Match state on entry means the start request sits in transmit slot 0 and the scene
        // data in slot 1, so the request goes out without asking for scene data; otherwise the
        // state becomes Match and an enter request is sent.
        if (GameMainController.Instance.CurGameState == GameState.Match)
        {
            AudioController.Instance.PlaySpecialBGM(GameScene.Match, 1);
            StartPkReq req = SceneManager.Instance.GetTransmitData(0) as StartPkReq;
            PKData = SceneManager.Instance.GetTransmitData(1) as EnterPkRsp; //比赛开始保持此数据
            NetworkLogic.SendProto(req, false);
        }
        else
        {
            AudioController.Instance.PlaySpecialBGM(GameScene.Match, 0); //待机BGM
            GameMainController.Instance.CurGameState = GameState.Match;
            SendEnterMatchReq();
        }
    }

    public override void SaveSystemInfo(bool isRestore = false)
    {
        SceneManager.Instance.SaveSystemData(new MatchRuntimeSceneData(GameScene.Match, isRestore));
    }

    public void ExitMatch()
    {
        RemoveOpponent();
        AllStatisticsReq req = new AllStatisticsReq();
        req.request = AllStatistics.ExitPk;
        NetworkLogic.SendProto(req, false);

        GameMainController.Instance.CurGameState = GameState.Hall;
        SceneManager.Instance.BackToPrevSystem();
    }

    void SendEnterMatchReq()
    {
        EnterPkReq pkMatchReq = new EnterPkReq();
        NetworkLogic.SendProto(pkMatchReq, false);
    }

    public void ReloadMainUI()
    {
        // Loading is shown and the stack popped first; the enter request is sent only after the
        // main actor's DressOrigialCloths coroutine finishes.
        AudioController.Instance.PlaySpecialBGM(GameScene.Match, 0);
        LoadingManager.Instance.Show(LoadingType.General, LoadingPos.General);
        SceneManager.Instance.PopStack();
        StartCoroutine(GameMainController.Instance.MainActor.DressOrigialCloths(
            ()=>
            {
                SendEnterMatchReq();
                LoadingManager.Instance.Hide(LoadingType.General, true);
            }));
    }

    public void OnEnterPKRsp(Protocol proto)
    {
        EnterPkRsp pkData = proto.GetBody() as EnterPkRsp;
        if (pkData != null)
        {
            // PKData is replaced before MainUI.Show, which reads the rank text back through
            // Instance; CameraCtrl is used unguarded, so it must be assigned whenever MainUI is.
            PKData = pkData;
            if (MainUI != null)
            {
                gameObject.SetActive(true);
                InitHide();
                MainUI.Show(pkData);
                CameraCtrl.HideAll();
                GameMainController.Instance.GetMainPlayerMotionCtrl().PlayStand(true);
                LoadingManager.Instance.Hide(LoadingType.General, true);
            }
        }
    }

    public void ShowMatchingUI(StartPkRsp data)
    {
        InitHide();
        MatchingUI.Show(data);
        CameraCtrl.SetCamera(false);
    }

    public void InitHide()
    {
        if (MainUI != null)
            MainUI.gameObject.SetActive(false);
        if (MatchingUI != null)
            MatchingUI.gameObject.SetActive(false);
        if (RankUI != null)
            RankUI.gameObject.SetActive(false);
    }

    public void OnRankClick()
    {
        // The opponent role is removed first; ShowRankList runs as the data request's callback.
        RemoveOpponent();
        NetDataManager.SendNetDataRequest(NetDataType.Match, ShowRankList);
    }

    public void RemoveOpponent()
    {
        if (!string.IsNullOrEmpty(OpponentName))
            RoleManager.Instance.RemoveRole(OpponentName);
    }

    void ShowRankList()
    {
        InitHide();
        RankUI.Show(PKData);
        CameraCtrl.SetCamera(false);
    }

    public void OnExitRankClick()
    {
        // Hides the slab, cameras and the rank panel's temporary player before the main panel
        // returns with the cached PKData.
        SpecialBG.ShowSlab(SlabType.Hide);
        CameraCtrl.HideAll();
        RankUI.RemoveTempPlayer();
        InitHide();
        MainUI.Show(PKData);
    }

    public void OnBackClick()
    {
        ExitMatch();
    }

    void OnAddTimesRsp(Protocol proto)
    {
        BuyPkTimesRsp pkData = proto.GetBody() as BuyPkTimesRsp;
        if (pkData != null)
        {
            if (pkData.error == RetCode.RetSucceed)
            {
                // Only a tip is shown; PKData counts change in OnUpdateTimes, not here.
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Success"));
            }
            else
            {
                GlobalFunc.ShowNetworkError(pkData.error);
            }
        }
    }
    
    public void OnMatchMallClick()
    {
        this.RemoveOpponent();
        // Records a MatchRuntimeSceneData entry before the mall scene is shown.
        this.SaveSystemInfo(false);
        SceneManager.Instance.ShowScene(GameScene.MatchMall);
    }

    void OnDestory()
    {
        Instance = null;
    }
    public override IEnumerator FinilizeAsync()
    {
        // Teardown waits for the main actor's DressOrigialCloths coroutine.
        yield return StartCoroutine(GameMainController.Instance.MainActor.DressOrigialCloths(null));
    }
}
