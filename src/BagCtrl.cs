/*
 * Runs the bag scene, where the player browses owned items, tries them on the main actor and saves
 * an outfit in one of four modes: free browsing, guild map level, scenario level or PK. InitAsync
 * calls DefaultInitLogic, which reads the jump type and level id from saved runtime scene data and
 * calls CommonInit to bind the actor, UI and dressing, and then DefaultStateInit, which picks the
 * mode; the nested decorators set the mode themselves and call CommonInit and the mode's init
 * directly. Each mode binds its own handlers into the delegate fields that the button handlers
 * invoke. Leaving is driven by network replies: a successful batch-equip reply runs m_QuitTo, and
 * the score reply and rank notice together open the grade scene. The flags isSaveEquip and
 * isSaveBagEquip, set by save and back clicks, decide in CommonFinallyAsync whether the actor is
 * redressed in the saved snapshot suitItems or in its original clothes.
 */
using Library.Share;
using Otome.SocialDatas;
using Protocols;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BagCtrl : UiLogicBase
{
    /// <summary>
    /// Shown by ShowRecall only when a last-outfit record exists; their enabled state is the
    /// inverse of IsOpenHistory, applied through SetButtonState whenever the history panel opens or
    /// closes.
    /// </summary>
    [SerializeField]
    public List<UIButton> RecallBttons;
    /// <summary>
    /// Enabled state follows the inverse of IsOpenSuit in DisplaySuitUI, OnRecallBtnClick and
    /// OnReturnSortClick.
    /// </summary>
    [SerializeField]
    public List<UIButton> SuitButtons;
    [SerializeField]
    private TweenPosition m_FirtsSortState;
    [SerializeField]
    public SortCtrl m_Sorts;
    [SerializeField]
    private UnityEngine.Transform m_FilterGridTrans;
    [SerializeField]
    private GameObject m_BestScore;
    [SerializeField]
    private PlayerShowController m_PlayerShowCtrl;
    [SerializeField]
    private GameObject m_StartOpenType;
    [SerializeField]
    private ScenarioBuyTipsControl m_scenarilTipsPrefab;
    /// <summary>
    /// Both curtains close over the actor while a suit is dressed; TryOnSuit waits on the left
    /// one's finish callback before changing clothes.
    /// </summary>
    [SerializeField]
    private TweenWidth m_CurtainL;
    [SerializeField]
    private TweenWidth m_CurtainR;
    /// <summary>
    /// Activated by CustomSuitEnter only when a suit was passed in the scene arguments.
    /// </summary>
    public GameObject NextSuitBtn;
    [SerializeField]
    private UISprite m_SortType;
    [SerializeField]
    private UISprite m_LevelSortType;
    [SerializeField]
    private UISprite m_NewSortType;
    [SerializeField]
    private BagLevelController LevelFunction;
    [SerializeField]
    private GameObject RecallTweenUi;
    [SerializeField]
    private GameObject m_SuitFunction;
    /// <summary>
    /// Its EnterSystem names the scene opened after a successful manufacture info reply.
    /// </summary>
    [SerializeField]
    private UIHallManufacture manufactureMenuCtrl;
    /// <summary>
    /// Disabled by OnSaveClick to block input while a save is pending, and re-enabled by
    /// CommonSaveMethod, a failed batch-equip reply, the score reply or a failed guild pass reply.
    /// </summary>
    [SerializeField]
    private UICamera eventCamera;
    /// <summary>
    /// Selected and unselected sprite names for the two sort indicators; OnLevelSortClick and
    /// OnAchieveSortClick swap them so the active sort shows the selected sprite.
    /// </summary>
    private string LevelSortSelect = "zi-gaoxiyoudu1";
    private string LevelSortNotSelect = "zi-gaoxiyoudu2";
    private string NewSortSelect = "zi-zuixinhuode1";
    private string NewSortNotSelect = "zi-zuixinhuode2";
    /// <summary>
    /// Created lazily from m_scenarilTipsPrefab on the first tips click in scenario mode and
    /// reused; destroyed on scenario save.
    /// </summary>
    private ScenarioBuyTipsControl m_scenarioTipsControl;
    /// <summary>
    /// Player-saved suits, rebuilt only by OnSuitListRsp: a suit is kept only when the player's VIP
    /// grade is high enough and it contains a Dress or Coat item.
    /// </summary>
    private List<SuitData> m_CustomSuits = new List<SuitData>();
    /// <summary>
    /// Custom suits followed by the server suit list, filled by DisplaySuitUI for the suit grid and
    /// for GetSuitNameByID lookups.
    /// </summary>
    private List<SuitData> m_SuitsList = new List<SuitData>();
    public bool IsSuit;
    /// <summary>
    /// Suit whose settings panel is open; its SuitId becomes the slot sent by OnSaveClick when
    /// saving a custom suit.
    /// </summary>
    private SuitData m_CurSelectSuitData;
    private GameMainController m_GameMainCtrl;
    /// <summary>
    /// Current item filter; reset to None on save and when the suit list opens, and stored in
    /// BagRuntimeSceneData so ShowRestore brings it back after a visit to another scene.
    /// </summary>
    private ItemShowType m_CurShowType;
    /// <summary>
    /// Runs once after a successful batch-equip reply and is then cleared: QuitBag in default mode,
    /// RequestScores in scenario mode, and RequestScores again after a failed score reply.
    /// </summary>
    private Action m_QuitTo;
    /// <summary>
    /// Three states: null when nothing is pending, true while a non-free save waits for its reply,
    /// false after the back button. CommonFinallyAsync redresses only on false, and the score reply
    /// or a failed batch-equip reply sets it back to null.
    /// </summary>
    private bool? isSaveEquip;
    /// <summary>
    /// Set when the current outfit is copied into suitItems, by the default save or by confirming a
    /// saved custom suit; it makes the back button send suitItems to the server and makes finalize
    /// dress suitItems instead of the original clothes.
    /// </summary>
    private bool isSaveBagEquip;
    private bool switchToMall;
    private DressUpController dressupCtrl;
    /// <summary>
    /// Owned items for the current filter, reloaded by refreshDefalutItemGrid; the acquire-time
    /// sort reorders this list itself.
    /// </summary>
    private List<Item> m_CurItem = new List<Item>();
    /// <summary>
    /// ItemData forms of BestEquips and LastEquips, appended by OnRecallBestOrLastEquip;
    /// TryOnHistoryClothes treats an empty list as no record.
    /// </summary>
    private List<ItemData> m_bestequip = new List<ItemData>();
    private List<ItemData> m_curequip = new List<ItemData>();
    private bool IsOpenHistory;
    private bool IsOpenSuit;
    /// <summary>
    /// Tab index for m_Sorts: 0 to 2 are item category groups from SortPlayTween, 3 is the history
    /// record and 4 is the suit list.
    /// </summary>
    public int m_CurSortState;
    private int m_SortStateIndex;
    /// <summary>
    /// Scene opened by QuitBag after the default-mode suit sync succeeds.
    /// </summary>
    private GameScene quitTargetScene = GameScene.Hall;
    [SerializeField]
    private UI_BagCtrl m_UiCtrl;
    private Protocols.EnterPkRsp pkData;
    private string oppoentName;
    /// <summary>
    /// Level used for guild pass requests, guild level lookups and the grade scene; set from
    /// runtime data or by the decorators before CommonInit.
    /// </summary>
    private int CurStateLevelId;
    /// <summary>
    /// Chosen before CommonInit runs, because ProcessDressUp reads it to pick how the actor is
    /// first dressed.
    /// </summary>
    private BagRuntimeSceneData.BagJumpType curJumpType;
    /// <summary>
    /// Mode-specific handlers bound by InitPkAction, InitScenarionAction, InitSociatyAction or
    /// DefaultActionInit and called by OnSaveClick, OnBackClick, OnTipsClick and RecallLastRecord;
    /// default mode binds only the save and quit ones.
    /// </summary>
    private Action SaveAction;
    private Action ComfirmQuitAction;
    private Action TipsAction;
    private Action RecallCurrentRecordAction;
    private bool IsCanShowScenarioLevelProgress;
    private bool IsCanShowUpgrade;
    [SerializeField]
    private GameObject m_ItemArea;
    [SerializeField]
    private GameObject m_SortArea;
    /// <summary>
    /// Set only in default mode; while true a save does not set isSaveEquip, so finalize leaves the
    /// dressed clothes alone.
    /// </summary>
    private bool IsFreedomBag;
    /// <summary>
    /// Item id lists from the level's last and best records; they stay null when the level data has
    /// none.
    /// </summary>
    private List<int> LastEquips;
    private List<int> BestEquips;
    /// <summary>
    /// Set by the suit-list reply whatever its result; InitAsync waits on it before showing a
    /// passed suit.
    /// </summary>
    private bool isNetDataFinish;
    [SerializeField]
    private ShareButton share;
    /// <summary>
    /// Suit currently shown; OnNextSuitClick steps from it through the custom suits.
    /// </summary>
    private int curShowSuitId;
    private int? m_UnlockBoyFriendId;
    private UnityEngine.GameObject m_DefaultPeople;
    /// <summary>
    /// The score reply and the rank notice can arrive in either order; ShowGrade starts the grade
    /// transition only once both are stored. DefaultInitLogic clears both on entry.
    /// </summary>
    private Protocols.CalculateScoreRsp scoreData;
    private Protocols.LevelRankUpdateNtf levelRankNtf;
    /// <summary>
    /// Snapshot of the saved outfit keyed by item type, taken from CurrentCloths at save time and
    /// used by SyncUserSuitEquips and by CommonFinallyAsync.
    /// </summary>
    private Dictionary<ItemType, FittingItemInfo> suitItems = new Dictionary<ItemType, FittingItemInfo>();

    /// <summary>
    /// The delegates are bound before the UI init, which reads pkData and may show the recall
    /// buttons.
    /// </summary>
    private void PkInitLogic()
    {
        this.InitPkAction();
        this.InitPkUI();
    }

    private void InitPkAction()
    {
        this.TipsAction = new Action(this.LevelFunction.OnTipsClick);
        this.SaveAction = new Action(this.SwitchToPK);
        this.ComfirmQuitAction = new Action(this.PkMatchQuitMethod);
        this.RecallCurrentRecordAction = new Action(PKCallCurrentRecord);
    }

    /// <summary>
    /// Collects the id of every non-null worn cloth into a start request and hands it with pkData
    /// to the Match scene as transmit data; nothing is sent to the server here.
    /// </summary>
    private void SwitchToPK()
    {
        Protocols.StartPkReq req = new Protocols.StartPkReq();
        foreach (FittingItemInfo info in base.CurFitting.CurrentCloths.Values)
        {
            if (info != null)
            {
                req.equips.Add(info.GetItemData.id);
            }
        }
        SceneManager.Instance.ShowScene(GameScene.Match, LoadingType.General, new object[] { req, this.pkData });
    }

    private void PkMatchQuitMethod()
    {
        // Only the Yes answer acts: it removes the opponent's role, puts the game back into the
        // hall state and returns to the previous system.
        TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("ExitToMatch"), (Action) (() => {
            RoleCreation.RoleManager.Instance.RemoveRole(GameMainController.Instance.MatchOpponentName);
            GameMainController.Instance.CurGameState = GameState.Hall;
            SceneManager.Instance.BackToPrevSystem();
        }), null, true);
    }

    private void InitPkUI()
    {
        // pkData may already hold data restored by ShowRestore; otherwise it comes from transmit
        // slot 0, while the opponent name is read from slot 1 each time. Recall buttons are shown
        // only when the PK data carries stored equips.
        if (this.pkData == null)
        {
            this.pkData = SceneManager.Instance.GetTransmitData(0) as Protocols.EnterPkRsp;
        }
        this.oppoentName = SceneManager.Instance.GetTransmitData(1) as string;
        this.LevelFunction.Init(this.pkData);
        if (this.pkData != null)
        {
            this.ShowRecall(this.pkData.equips.Count != 0);
        }
        this.LevelFunction.gameObject.SetActive(true);
        this.m_BestScore.gameObject.SetActive(false);
        if (this.m_SuitFunction)
        {
            this.m_SuitFunction.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Dresses the actor in the PK record and lists in the grid only items that are not Head or
    /// Hand and have an id above 5, tagging each with its 1-based position in the record. With
    /// equips [3, 120, 450], id 3 is dropped, 120 gets index 2 and 450 gets index 3.
    /// </summary>
    private void PKCallCurrentRecord()
    {
        if (this.pkData.equips.Count != 0)
        {
            Timer.StartCoroutine(base.CurFitting.DressTargetCloths(GlobalFunc.TranslateToDressDic(this.pkData.equips)));
            List<ItemData> list = new List<ItemData>();
            for (int i = 0; i < this.pkData.equips.Count; i++)
            {
                ItemData itemById = ItemDB.Instance.GetItemById(this.pkData.equips[i]);
                if (itemById != null)
                {
                    if (((itemById.type != ItemType.Head) && (itemById.type != ItemType.Hand)) && (itemById.id > 5))
                    {
                        itemById.index = i + 1;
                        list.Add(itemById);
                    }
                }
            }
            this.m_UiCtrl.RefreshItemGrid(list, false);
            this.m_Sorts.PlayTween(this.m_CurSortState);
        }
    }

    /// <summary>
    /// Scenario and guild recall both reset the actor's rotation and try on the last record.
    /// </summary>
    private void ScenarioCallCurrent()
    {
        this.m_PlayerShowCtrl.ResetPlayerRotate();
        this.TryOnHistoryClothes(0);
    }

    /// <summary>
    /// The best-score request goes out before the actions and UI are set up.
    /// </summary>
    private void ScenarioInitLogic()
    {
        this.SendBestScoreReq();
        this.InitScenarionAction();
        this.InitScenarioUI();
    }

    private void SendBestScoreReq()
    {
        Protocols.EquipBestScoreReq body = new Protocols.EquipBestScoreReq();
        NetworkLogic.SendProto(body, false);
    }

    private void InitScenarionAction()
    {
        // After a successful save reply, m_QuitTo asks the server for a score; that reply plus the
        // rank notice opens the grade scene.
        this.m_QuitTo = new Action(this.RequestScores);
        this.TipsAction = new Action(this.ScenarioTipsMethod);
        this.SaveAction = new Action(this.ScenarioSaveMethod);
        this.ComfirmQuitAction = new Action(this.ScenarioQuitMethod);
        this.RecallCurrentRecordAction = new Action(ScenarioCallCurrent);
    }

    private void RequestScores()
    {
        Protocols.CalculateScoreReq body = new Protocols.CalculateScoreReq();
        NetworkLogic.SendProto(body, false);
    }

    /// <summary>
    /// Uses level 0 when no scenario controller exists. ProcessItemDress is passed as the callback
    /// that dresses an item chosen from the tips.
    /// </summary>
    private void ScenarioTipsMethod()
    {
        int levelID = 0;
        if (ScenarioController.Instance != null)
        {
            levelID = ScenarioController.Instance.LevelID;
        }
        if (this.m_scenarioTipsControl == null)
        {
            this.m_scenarioTipsControl = UnityEngine.Object.Instantiate(this.m_scenarilTipsPrefab) as ScenarioBuyTipsControl;
        }
        this.m_scenarioTipsControl.InitTipsStatus(levelID, true, new Action<int>(this.ProcessItemDress));
        this.m_scenarioTipsControl.ShowScenarioTip();
    }

    /// <summary>
    /// Unlike ProcessItemUse, only ever puts an item on: a worn item is left as it is. Clicks are
    /// ignored once a save state exists together with a bag save.
    /// </summary>
    public void ProcessItemDress(int itemId)
    {
        FittingItemInfo info = new FittingItemInfo(itemId);

        bool? nullable = this.isSaveEquip;
        if (nullable.HasValue && this.isSaveBagEquip)
        {
            return;
        }
        else
        {
            if (info == null)
            {
                Logger.LogError("Method ProcessItemUse's parameter item is null");
                return;
            }
            this.UpdateNewItemPrompt(info.GetItemData);
            if (!base.CurFitting.IsOnCloth(info))
            {
                Timer.StartCoroutine(this.TryOnClothAndFocus(info));
                this.m_UiCtrl.TopAtItem(info.GetItemData.id);
            }
        }
    }

    /// <summary>
    /// Sends the worn clothes as a batch-equip request; its reply runs m_QuitTo, which in scenario
    /// mode requests the score.
    /// </summary>
    private void ScenarioSaveMethod()
    {
        this.SyncUserCurEquips();
        if (this.m_scenarioTipsControl != null)
        {
            UnityEngine.Object.Destroy(this.m_scenarioTipsControl.gameObject);
        }
    }

    private void ScenarioQuitMethod()
    {
        if (null == ScenarioController.Instance)
        {
            Logger.LogError("ScenarioController.Instance is null.");
        }
        else
        {
            ScenarioController.Instance.ExitScenario();
        }
    }

    /// <summary>
    /// Recall is hidden first and shown again by IsGetLastEquip only when the level has a last
    /// record; both records are then converted to ItemData lists.
    /// </summary>
    private void InitScenarioUI()
    {
        this.ShowRecall(false);
        this.LevelFunction.gameObject.SetActive(true);
        if (this.m_SuitFunction)
        {
            this.m_SuitFunction.gameObject.SetActive(false);
        }
        if (ScenarioController.Instance != null)
        {
            LevelData levelById = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(ScenarioController.Instance.LevelID);
            this.LevelFunction.Init(levelById.LevelName);
            this.IsGetLastEquip(levelById);
            this.OnRecallBestOrLastEquip(this.LastEquips, this.m_curequip);
            this.OnRecallBestOrLastEquip(this.BestEquips, this.m_bestequip);
        }
    }

    private void SociatyJumpInit()
    {
        this.InitSociatyLogic();
        this.InitSociatyAction();
        this.InitSociatyUI();
    }

    /// <summary>
    /// The actor is bound again and the guild pass reply handler is added to the handlers
    /// registered by RegNetworkHandlers.
    /// </summary>
    private void InitSociatyLogic()
    {
        base.CurFitting = GameMainController.Instance.MainActor;
        this.RegSociatyNetRsp();
    }

    private void RegSociatyNetRsp()
    {
        base.AddNetworkHandler(Protocols.ProtoID.CMD_GUILD_PASSLEVEL_RSP, new NetworkEventHandler(this.OnGuildPassLevelRsp));
    }

    private void InitSociatyUI()
    {
        this.ShowRecall(false);
        if (this.m_SuitFunction)
        {
            this.m_SuitFunction.gameObject.SetActive(false);
        }
        this.LevelFunction.gameObject.SetActive(true);
        this.InitSociatyLevelTips();
        this.IsSociatyGetLastEquip();
        this.OnRecallBestOrLastEquip(this.LastEquips, this.m_curequip);
        this.OnRecallBestOrLastEquip(this.BestEquips, this.m_bestequip);
    }

    /// <summary>
    /// Guild tips are set up only when the level id is found in the guild level table.
    /// </summary>
    private void InitSociatyLevelTips()
    {
        SociatyLevelData levelDataById = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(this.CurStateLevelId);
        if (levelDataById != null)
        {
            this.LevelFunction.InitSociatyTips(levelDataById);
        }
    }

    /// <summary>
    /// Reads the level's records from the guild net data; recall buttons appear only when the last
    /// record is non-empty, and the best record is stored on its own check.
    /// </summary>
    private void IsSociatyGetLastEquip()
    {
        SociatyMapOnLineData netData = NetDataMgr.GetNetData<SociatyMapOnLineData>();
        GuildLevel guildLevelData = netData.GetGuildLevelData(this.CurStateLevelId);
        if (guildLevelData != null)
        {
            if ((guildLevelData.LastEquips != null) && (guildLevelData.LastEquips.Count != 0))
            {
                this.ShowRecall(true);
                this.LastEquips = guildLevelData.LastEquips;
            }
            if ((guildLevelData.BestEquips != null) && (guildLevelData.BestEquips.Count != 0))
            {
                this.BestEquips = guildLevelData.BestEquips;
            }
        }
    }

    /// <summary>
    /// Quitting goes straight back without a confirm dialog, and recall uses the same handler as
    /// scenario mode.
    /// </summary>
    private void InitSociatyAction()
    {
        this.ComfirmQuitAction = new Action(this.BackHandler);
        this.SaveAction = new Action(this.SociatySaveHandler);
        this.RecallCurrentRecordAction = new Action(ScenarioCallCurrent);
        this.TipsAction = new Action(this.LevelFunction.OnTipsClick);
    }

    private void BackHandler()
    {
        SceneManager.Instance.BackToPrevSystem();
    }

    /// <summary>
    /// Sends the worn cloth ids with the current level id; OnGuildPassLevelRsp handles the reply.
    /// </summary>
    private void SociatySaveHandler()
    {
        Protocols.GuildPassLevelReq body = new Protocols.GuildPassLevelReq();
        body.LevelId = this.CurStateLevelId;
        foreach (FittingItemInfo info in base.CurFitting.CurrentCloths.Values)
        {
            if (info != null)
            {
                body.CurEquips.Add(info.GetItemData.id);
            }
        }
        NetworkLogic.SendProto(body, true);
    }

    /// <summary>
    /// Success opens the grade scene with the guild decorator, passing the reply and the level id.
    /// An error reply re-enables the event camera that OnSaveClick disabled and shows the error.
    /// </summary>
    private void OnGuildPassLevelRsp(Protocols.Protocol proto)
    {
        Protocols.GuildPassLevelRsp body = proto.GetBody() as Protocols.GuildPassLevelRsp;
        if ((body != null) && (body.ErrCode == Protocols.ErrorCode.EnumErrorCode.SUCCESS))
        {
            GradeController.GradeSociatyMapDecorator decorator = new GradeController.GradeSociatyMapDecorator();
            SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Grade, decorator, false, new object[] { body, this.CurStateLevelId });
        }
        else if (body != null)
        {
            this.eventCamera.enabled = true;
            GlobalFunc.ShowNetworkError(body.ErrCode);
        }
    }

    /// <summary>
    /// Leaves search mode, clearing the style search cache, and reverts the current tab tween. At
    /// the first sort level the suit and history flags are cleared; the sort panel and name search
    /// are closed and both button groups are re-enabled from the flags.
    /// </summary>
    public void OnReturnSortClick()
    {
        if (this.IsInSearchMode)
        {
            if (m_UiCtrl.IsStyleSearch)
                m_UiCtrl.ClearStyleSearchCache();
            this.IsInSearchMode = false;
        }
        this.m_Sorts.RevertTween(this.m_CurSortState);
        if (this.IsFirstSort)
        {
            if (this.IsOpenSuit)
            {
                this.IsOpenSuit = !this.IsOpenSuit; ;
            }
            if (this.IsOpenHistory)
            {
                this.IsOpenHistory = !this.IsOpenHistory;
            }
        }
        if (m_UiCtrl.m_IsSortOpen)
        {
            m_UiCtrl.CloseSort();
        }
        if (m_UiCtrl.m_IsNameSearch)
        {
            m_UiCtrl.m_IsNameSearch = !m_UiCtrl.m_IsNameSearch;
        }
        this.SetButtonState(this.RecallBttons, !this.IsOpenHistory);
        this.SetButtonState(this.SuitButtons, !this.IsOpenSuit);
    }

    /// <summary>
    /// The guild pass reply is registered separately, only in guild mode.
    /// </summary>
    protected override void RegNetworkHandlers()
    {
        base.AddNetworkHandler(Protocols.ProtoID.CMD_CALCULATE_SCORE_RSP, new NetworkEventHandler(this.OnCalculateScoreRsp));
        base.AddNetworkHandler(Protocols.ProtoID.CMD_LEVEL_RANKUPDATE_NTF, new NetworkEventHandler(this.OnRankUp));
        base.AddNetworkHandler(Protocols.ProtoID.CMD_ITEM_BATCHEQUIP_RSP, new NetworkEventHandler(this.OnItemBatchEquipRsp));
        base.AddNetworkHandler(Protocols.ProtoID.CMD_BUY_DRESS_TIPS_RSP, new NetworkEventHandler(this.OnBuyTipsRsp));
        base.AddNetworkHandler(Protocols.ProtoID.CMD_BOYFRIEND_UNLOCK_NTF, new NetworkEventHandler(this.OnBoyFriendUnlockNtf));
        base.AddNetworkHandler(Protocols.ProtoID.CMD_MANUFACTURE_INFO_RSP, new NetworkEventHandler(this.OnManufactureInfoRsp));
        base.AddNetworkHandler(Protocols.ProtoID.CMD_SELECTIONCOMPETITION_GETEQUIPSCORE_RSP, new NetworkEventHandler(this.OnSelectionPlayerScoreRsp));
        base.AddNetworkHandler(Protocols.ProtoID.CMD_CUSTOMSUIT_SAVE_RSP, new NetworkEventHandler(this.OnSaveSuitRsp));
        base.AddNetworkHandler(Protocols.ProtoID.CMD_CUSTOMSUIT_LIST_RSP, new NetworkEventHandler(this.OnSuitListRsp));
    }

    public override void InitSync(object[] args)
    {
    }

    /// <summary>
    /// InitSync does nothing; all setup runs here. The coroutine yields every frame until the
    /// custom suit list reply, requested in CommonInit, sets isNetDataFinish, so custom suits exist
    /// before a passed suit is shown.
    /// </summary>
    public override IEnumerator InitAsync(object[] args)
    {
        this.DefaultInitLogic();
        this.DefaultStateInit();
        while (!this.isNetDataFinish)
        {
            yield return null;
        }
        this.CustomSuitEnter(args);
    }

    /// <summary>
    /// Argument 0 is parsed as the suit to show.
    /// </summary>
    private void CustomSuitEnter(object[] args)
    {
        SuitData suit = GlobalFunc.ArgsParse<SuitData>(0, args);
        this.ShowSuit(suit);
        if (NextSuitBtn)
        {
            NextSuitBtn.SetActive(suit != null);
        }
    }

    /// <summary>
    /// A null suit does nothing. A suit with a main item is dressed through ProcessSuit; one
    /// without only plays the curtains. Both open the settings panel, which records the suit for a
    /// later save.
    /// </summary>
    private void ShowSuit(SuitData suit)
    {
        if (suit != null)
        {
            this.curShowSuitId = suit.SuitId;
            if (suit.MainItem != null)
            {
                this.ProcessSuit(suit.SuitId);
                this.ShowSuitSettingDetail(suit);
            }
            else
            {
                this.ProcessEmptySuit();
                this.ShowSuitSettingDetail(suit);
            }
        }
    }

    public override IEnumerator FinilizeAsync()
    {
        yield return StartCoroutine(CommonFinallyAsync());
    }


    /// <summary>
    /// Removes the dress-up effect first. Only after the back button (isSaveEquip false) is the
    /// actor redressed: in suitItems when a bag save exists, otherwise in its original clothes. It
    /// also unhooks the DressUpFinished handler added in ProcessDressUp; the scenario and guild
    /// decorators call it directly.
    /// </summary>
    private IEnumerator CommonFinallyAsync()
    {

        this.FinitFittingEffect();
        if (isSaveEquip.HasValue && isSaveEquip.Value == false)
        {
            if (isSaveBagEquip)
                yield return StartCoroutine(CurFitting.DressTargetCloths(suitItems));
            else
                yield return StartCoroutine(CurFitting.DressOrigialCloths(null));
        }
        CurFitting.DressUpFinished -= ChangeItemUsedState;
    }

    /// <summary>
    /// The cloth dictionary is copied into a new dictionary, so later dressing changes do not alter
    /// the stored snapshot; ShowRestore reads it back on return.
    /// </summary>
    public override void SaveSystemInfo(bool isRestore = false)
    {
        BagRuntimeSceneData data = new BagRuntimeSceneData(GameScene.Bag, isRestore);
        data.JumpType = this.curJumpType;
        data.ShowType = this.m_CurShowType;
        data.PKData = this.pkData;
        data.LevelId = this.CurStateLevelId;
        data.CurrentCloths = new Dictionary<ItemType, FittingItemInfo>(CurFitting.CurrentCloths);
        SceneManager.Instance.SaveSystemData(data);
    }

    /// <summary>
    /// Default mode hides the level panel and recall buttons and shows the suit panel instead.
    /// </summary>
    private void DefaultUiInit()
    {
        this.ShowRecall(false);
        this.LevelFunction.gameObject.SetActive(false);
        if (this.m_SuitFunction)
        {
            this.m_SuitFunction.gameObject.SetActive(true);
        }
        this.m_UiCtrl.InitSaveSprite(this.IsSuit);

    }

    private void ProcessDressUp()
    {
        // When no saved outfit is restored, a stage starts in the default clothing and the guild
        // map in what the role wears. Inited hides the loading screen once that dressing finishes.
        if ((!this.ShowRestore() && (this.curJumpType != BagRuntimeSceneData.BagJumpType.Default)))
        {
            StartCoroutine(this.curJumpType == BagRuntimeSceneData.BagJumpType.SociatyMap2Bag ? CurFitting.DressOrigialCloths(Inited) : CurFitting.DressDefaultCloths(Inited));
        }

        // Every finished dress-up refreshes item use states; CommonFinallyAsync removes this
        // handler.
        CurFitting.DressUpFinished += ChangeItemUsedState;

    }

    /// <summary>
    /// The clicked button's GameObject name is parsed as an ItemShowType; a name that is not a
    /// member gives None.
    /// </summary>
    public void OnFilterClick(GameObject go)
    {
        if (go != null)
        {
            ItemShowType showType = ItemShowType.None;
            if (Enum.IsDefined(typeof(ItemShowType), go.name))
            {
                showType = (ItemShowType)Enum.Parse(typeof(ItemShowType), go.name);
            }
            this.ShowFilterType(showType);
        }
        else
        {
            Logger.LogError("Method OnFilterClick's parameter is null.");
        }
    }

    /// <summary>
    /// Passing 0 reloads the filtered items and applies the level sort.
    /// </summary>
    private void ShowFilterType(ItemShowType showType)
    {
        this.m_CurShowType = showType;
        int type = 0;
        this.refreshDefalutItemGrid(type);
        this.SortPlayTween(showType);
    }

    /// <summary>
    /// Maps the filter value onto a tab: Accessory or values 21 to 39 give tab 1, Makeup or 41 to
    /// 59 give tab 2, and 1 to 19 give tab 0. A value of 25 selects tab 1. Other values leave the
    /// tab and m_CurSortState unchanged, but IsSuit is cleared in every case.
    /// </summary>
    private void SortPlayTween(ItemShowType showType)
    {
        this.IsSuit = false;
        if ((showType == ItemShowType.Accessory) || ((((int)showType) < 40) && (((int)showType) > 20)))
        {
            this.m_Sorts.PlayTween(1);
            this.m_UiCtrl.SetSortButton(true);
            this.m_CurSortState = 1;
        }
        else if ((showType == ItemShowType.Makeup) || ((((int)showType) < 60) && (((int)showType) > 40)))
        {
            this.m_Sorts.PlayTween(2);
            this.m_UiCtrl.SetSortButton(true);
            this.m_CurSortState = 2;
        }
        else if ((0 < ((int)showType)) && (20 > ((int)showType)))
        {
            this.m_Sorts.PlayTween(0);
            this.m_UiCtrl.SetSortButton(true);
            this.m_CurSortState = 0;
        }
    }

    /// <summary>
    /// Requires the actor to be fully dressed. With the suit settings panel open, the outfit is
    /// saved as a custom suit and SaveAction is skipped; otherwise the mode's SaveAction runs after
    /// input is blocked.
    /// </summary>
    public void OnSaveClick()
    {
        this.m_CurShowType = ItemShowType.None;
        this.m_PlayerShowCtrl.ResetPlayerRotate();
        if (this.CurFitting.IsNeatlyDressed())
        {
            if (this.UiCtrl.m_IsSelectSuitOpen)
            {
                // A custom suit cannot be saved without a name.
                if (string.IsNullOrEmpty(this.m_UiCtrl.SuitName))
                {
                    TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SaveSuitNeedName"));
                    return;
                }
                else
                {
                    // Head and Hand items and ids of 5 or below are not stored in a custom suit.
                    List<int> equips = new List<int>();
                    foreach (FittingItemInfo info in CurFitting.CurrentCloths.Values)
                    {
                        if (info == null)
                        {
                            continue;
                        }
                        if (info.type != ItemType.Head && info.type != ItemType.Hand && info.itemid > 5)
                        {
                            equips.Add(info.itemid);
                        }
                    }
                    SaveCustomSuitReq req = new SaveCustomSuitReq();
                    // The slot is the id of the suit whose settings panel was opened by
                    // ShowSuitSettingDetail.
                    req.pos = this.m_CurSelectSuitData.SuitId;
                    req.suit.name = m_UiCtrl.SuitName;
                    req.suit.equips = equips;
                    NetworkLogic.SendProto(req, false);
                    return;

                }

            }
            // In free mode the save is local, so isSaveEquip is left alone.
            if (!this.IsFreedomBag)
            {
                this.isSaveEquip = true;
            }
            eventCamera.enabled = false;
            if (this.SaveAction != null)
            {
                this.SaveAction();
            }
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Equiptips"));
        }
    }

    /// <summary>
    /// On success a Yes/No tip offers to wear the saved suit: Yes copies the worn clothes into
    /// suitItems and sets the bag save flag. The suit list is re-requested whatever the answer.
    /// </summary>
    private void OnSaveSuitRsp(Protocols.Protocol proto)
    {
        SaveCustomSuitRsp msg = proto.GetBody() as SaveCustomSuitRsp;
        if (msg.error == Protocols.ErrorCode.EnumErrorCode.SUCCESS)
        {
            TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("SaveSuccessAndReplace"), () =>
            {
                this.isSaveBagEquip = true;
                this.suitItems.Clear();

                foreach (FittingItemInfo info in CurFitting.CurrentCloths.Values)
                {
                    if (info != null)
                    {
                        this.suitItems.Add(info.type, info);
                    }
                }

            }, null, true);
            OnCustomSuitListReq();
        }
        else
        {
            GlobalFunc.ShowNetworkError(msg.error);
        }
    }

    private void OnCustomSuitListReq()
    {
        CustomSuitListReq msg = new CustomSuitListReq();
        NetworkLogic.SendProto(msg, false);
    }

    /// <summary>
    /// The ready flag is set before parsing so InitAsync resumes even after an error reply. Each
    /// suit's main item is the last Dress or Coat found among its equips; suits without one are
    /// dropped. suitIndexs is rebuilt from the result.
    /// </summary>
    private void OnSuitListRsp(Protocols.Protocol proto)
    {
        this.isNetDataFinish = true;
        this.m_CustomSuits.Clear();
        CustomSuitListRsp msg = proto.GetBody() as CustomSuitListRsp;
        if (msg.ErrCode == Protocols.ErrorCode.EnumErrorCode.SUCCESS)
        {
            if (msg.suits != null)
            {
                ItemData itemdata = null;
                foreach (int id in msg.suits.Keys)
                {
                    if (msg.suits[id].UnlockVipGrade > GameMainController.Instance.MainActorAttr.VIPGrade)
                        continue;
                    SuitData suit = new SuitData();
                    suit.SuitId = id;
                    suit.SuitName = msg.suits[id].name;
                    foreach (int equip_id in msg.suits[id].equips)
                    {
                        itemdata = ItemDB.Instance.GetItemById(equip_id);
                        if (itemdata == null)
                            continue;
                        if (itemdata.type == ItemType.Dress || itemdata.type == ItemType.Coat)
                        {
                            suit.MainItem = itemdata;
                        }
                    }
                    if (suit.MainItem == null)
                        continue;
                    suit.SuitIds = msg.suits[id].equips;
                    suit.IsCustomSuit = true;
                    this.m_CustomSuits.Add(suit);

                }
            }
            // Rebuilt only after a successful reply.
            Change2Index();
        }
        else
        {
            GlobalFunc.ShowNetworkError(msg.ErrCode);
        }
    }

    /// <summary>
    /// Sets UIButton.enabled on each button, so passing a negated open flag enables the buttons
    /// when the panel is closed.
    /// </summary>
    private void SetButtonState(List<UIButton> buttons, bool isClick)
    {
        foreach (UIButton button in buttons)
        {
            button.enabled = isClick;
        }
    }

    /// <summary>
    /// Also toggles the recall tween area together with the buttons.
    /// </summary>
    private void ShowRecall(bool isShow)
    {
        if (null == this.RecallBttons)
            return;
        for (int i = this.RecallBttons.Count - 1; i >= 0; i--)
        {
            this.RecallBttons[i].gameObject.SetActive(isShow);
        }
        this.RecallTweenUi.SetActive(isShow);
    }

    /// <summary>
    /// Runtime data is saved with the restore flag so that the outfit and filter come back through
    /// ShowRestore when the bag is reopened.
    /// </summary>
    public void OnMallClick()
    {
        this.switchToMall = true;
        if (this.m_GameMainCtrl != null)
        {
            this.SaveSystemInfo(true);
            SceneManager.Instance.ShowScene(GameScene.Mall, new object[0]);
        }
    }

    public void OnManufactureClick()
    {
        this.m_UiCtrl.OnOpenManufacture();
    }

    /// <summary>
    /// After a successful reply the bag state is saved and the menu's chosen system opens, unless
    /// that system is None.
    /// </summary>
    private void OnManufactureInfoRsp(Protocols.Protocol proto)
    {
        Protocols.ManufactureInfoRsp rsp = NetworkLogic.ParseProtocol<Protocols.ManufactureInfoRsp>(proto);
        if (rsp != null)
        {
            if (rsp.errCode == Protocols.ErrorCode.EnumErrorCode.SUCCESS)
            {
                this.SaveSystemInfo(true);
                if (this.manufactureMenuCtrl.EnterSystem != GameScene.None)
                {
                    SceneManager.Instance.ShowScene(this.manufactureMenuCtrl.EnterSystem, new object[0]);
                }
            }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.errCode);
            }
        }
    }

    public void OnTreasureBoxClick()
    {
        SceneManager.Instance.ShowScene(GameScene.TreasureBox, new object[0]);
    }

    /// <summary>
    /// Marking back with false makes CommonFinallyAsync redress the actor when the scene closes.
    /// </summary>
    public void OnBackClick()
    {
        this.isSaveEquip = false;
        if (this.ComfirmQuitAction != null)
        {
            this.ComfirmQuitAction();
        }
    }

    /// <summary>
    /// Opens the history panel on tab 3, disabling the recall buttons and enabling the suit
    /// buttons.
    /// </summary>
    public void OnRecallBtnClick()
    {
        this.m_Sorts.PlayTween(3);
        this.m_Sorts.ReSetState(3);
        this.m_UiCtrl.SetSortButton(false);
        this.IsOpenHistory = true;
        this.SetButtonState(this.RecallBttons, !this.IsOpenHistory);
        this.IsOpenSuit = false;
        this.SetButtonState(this.SuitButtons, !this.IsOpenSuit);
        this.m_CurSortState = 3;
    }

    /// <summary>
    /// Type 1 selects the best record.
    /// </summary>
    public void OnRecall_bestClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        this.m_PlayerShowCtrl.ResetPlayerRotate();
        this.TryOnHistoryClothes(1);
        this.IsOpenHistory = false;
        this.SetButtonState(this.RecallBttons, !this.IsOpenHistory);
    }

    /// <summary>
    /// Runs the mode's recall handler, then closes the history state.
    /// </summary>
    public void RecallLastRecord()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        GlobalFunc.InvokeCallback(this.RecallCurrentRecordAction);
        this.IsOpenHistory = false;
        this.SetButtonState(this.RecallBttons, !this.IsOpenHistory);
    }

    public void OnTipsClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        if (this.TipsAction != null)
        {
            this.TipsAction();

        }
    }

    /// <summary>
    /// Falls back to the default jump type when no runtime data is stored. Clearing the score and
    /// rank data stops results from an earlier visit from opening the grade scene.
    /// </summary>
    private void DefaultInitLogic()
    {
        this.curJumpType = BagRuntimeSceneData.BagJumpType.Default;
        BagRuntimeSceneData runtimeSceneData = null;
        if (SceneManager.Instance.GetRuntimeSceneData(GameScene.Bag, ref runtimeSceneData) && (runtimeSceneData != null))
        {
            this.curJumpType = runtimeSceneData.JumpType;
            this.CurStateLevelId = runtimeSceneData.LevelId;
        }
        this.CommonInit();
        this.levelRankNtf = null;
        this.scoreData = null;
    }

    /// <summary>
    /// Share is shown only in default mode, since CommonInit hides it; each other mode runs its own
    /// init after CommonInit.
    /// </summary>
    private void DefaultStateInit()
    {
        switch (this.curJumpType)
        {
            case BagRuntimeSceneData.BagJumpType.Default:
                if (this.share)
                {
                    this.share.Show(true);
                }
                this.DefaultActionInit();
                this.DefaultUiInit();
                break;

            case BagRuntimeSceneData.BagJumpType.SociatyMap2Bag:
                this.SociatyJumpInit();
                break;

            case BagRuntimeSceneData.BagJumpType.Scenario2Bag:
                this.ScenarioInitLogic();
                break;

            case BagRuntimeSceneData.BagJumpType.Pk2Bag:
                this.PkInitLogic();
                break;
        }
    }

    /// <summary>
    /// Back in default mode either syncs the saved outfit or simply leaves; a successful sync then
    /// runs QuitBag.
    /// </summary>
    private void DefaultActionInit()
    {
        this.m_QuitTo = new Action(this.QuitBag);
        this.SaveAction = new Action(this.CommonSaveMethod);
        this.ComfirmQuitAction = new Action(this.CommonSceneSaveMethod);
        this.IsFreedomBag = true;
    }

    /// <summary>
    /// The actor is bound before InitModel dresses it, and the custom suit list request goes last;
    /// its reply releases InitAsync.
    /// </summary>
    private void CommonInit()
    {
        if (this.share)
        {
            this.share.Show(false);
        }
        base.CurFitting = GameMainController.Instance.MainActor;
        this.m_GameMainCtrl = GameMainController.Instance;
        GameMainController.Instance.SetCurrentScene(GameScene.Bag);
        this.m_UiCtrl.InitUi();
        this.InitUIElements();
        this.InitModel();
        this.OnCustomSuitListReq();
    }

    /// <summary>
    /// Restores pkData and the filter from runtime data as a side effect. Returns true only when
    /// saved clothes exist, after starting to dress them; returning from the mall with saved
    /// clothes gives true, so ProcessDressUp skips the default dressing.
    /// </summary>
    private bool ShowRestore()
    {
        BagRuntimeSceneData runtimeSceneData = null;
        if (SceneManager.Instance.GetRuntimeSceneData(GameScene.Bag, ref runtimeSceneData) && (runtimeSceneData != null))
        {
            this.pkData = runtimeSceneData.PKData;
            if (this.pkData != null)
            {
                this.LevelFunction.Init(this.pkData);
            }
            this.m_CurShowType = runtimeSceneData.ShowType;
            if (runtimeSceneData.CurrentCloths != null)
            {
                Timer.StartCoroutine(CurFitting.DressTargetCloths(runtimeSceneData.CurrentCloths));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Dressing starts before the effect controller is attached.
    /// </summary>
    private void InitModel()
    {
        this.ProcessDressUp();
        this.InitFittingEffect();
    }

    /// <summary>
    /// Hides any tips panel kept from earlier and points the rotation control at the main player.
    /// </summary>
    private void InitUIElements()
    {
        if (this.m_scenarioTipsControl != null)
        {
            this.m_scenarioTipsControl.gameObject.SetActive(false);
        }
        m_UiCtrl.ShowStatusFilter();
        this.m_PlayerShowCtrl.TargetPlayer = this.m_GameMainCtrl.MainPlayer;
    }

    public void ItemNewTipsUpdate()
    {
        this.m_UiCtrl.ShowStatusFilter();
    }

    /// <summary>
    /// Reuses a DressUpController already on the player; a newly added one binds effects to the
    /// player's first child. FinitFittingEffect later destroys whichever one is held.
    /// </summary>
    private void InitFittingEffect()
    {
        GameObject mainPlayer = GameMainController.Instance.MainPlayer;
        if (null == mainPlayer)
        {
            Logger.LogError("[FittingEffect] Main player is null!");
            return;
        }
        if (null == this.dressupCtrl)
        {
            this.dressupCtrl = mainPlayer.GetComponent<DressUpController>();
            if (null == this.dressupCtrl)
            {
                this.dressupCtrl = mainPlayer.AddComponent<DressUpController>();
                this.dressupCtrl.BindEffects(mainPlayer.transform.GetChild(0).gameObject);
            }
        }
    }

    private void Inited()
    {
        LoadingManager.Instance.Hide(LoadingManager.Instance.CurLoadingType, true);
    }

    /// <summary>
    /// The default save is local: the worn clothes are copied into suitItems and marked saved, and
    /// nothing is sent until back is pressed. Input is re-enabled at once because no reply is
    /// awaited.
    /// </summary>
    private void CommonSaveMethod()
    {
        eventCamera.enabled = true;
        if (this.CurFitting.IsNeatlyDressed())
        {
            this.isSaveBagEquip = true;
            this.suitItems.Clear();
            foreach (FittingItemInfo info in CurFitting.CurrentCloths.Values)
            {
                if (info != null)
                {
                    this.suitItems.Add(info.type, info);
                }
            }
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SaveSuccess"));
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Equiptips"));
        }
    }

    /// <summary>
    /// With a saved outfit, back sends suitItems to the server and the reply runs QuitBag;
    /// otherwise it returns to the previous system at once.
    /// </summary>
    private void CommonSceneSaveMethod()
    {
        if (this.isSaveBagEquip)
        {
            this.SyncUserSuitEquips();
        }
        else
        {
            SceneManager.Instance.BackToPrevSystem();
        }
    }

    private void QuitBag()
    {
        SceneManager.Instance.ShowScene(quitTargetScene, new object[0]);
    }

    /// <summary>
    /// Toggles an item: a worn item is taken off unless it is a default cloth or the tiling view is
    /// open, and an unworn one is put on with the focus effect and scrolled to in the grid. Clicks
    /// are ignored once a save state exists together with a bag save.
    /// </summary>
    public void ProcessItemUse(FittingItemInfo item)
    {
        bool? nullable = this.isSaveEquip;
        if (nullable.HasValue && this.isSaveBagEquip)
        {
            return;
        }
        else
        {
            if (item == null)
            {
                Logger.LogError("Method ItemOn's parameter item is null");
                return;
            }
            this.UpdateNewItemPrompt(item.GetItemData);
            if (base.CurFitting.IsOnCloth(item))
            {
                if (base.CurFitting.IsDefaultCloth(item))
                {
                    return;
                }
                if (!this.m_UiCtrl.IsTilingOpen)
                {
                    Timer.StartCoroutine(base.CurFitting.TryOffCloth(item));
                }
            }
            else
            {
                Timer.StartCoroutine(this.TryOnClothAndFocus(item));
                this.m_UiCtrl.TopAtItem(item.GetItemData.id);
            }
        }
    }

    /// <summary>
    /// The lost-item tip is shown at most once, and the suit is still tried on; TryOnSuit skips the
    /// lost items.
    /// </summary>
    public void ProcessSuit(int suitid)
    {
        List<ItemData> suitDataByID = this.GetSuitDataByID(suitid);
        for (int i = 0; i < suitDataByID.Count; i++)
        {
            if (GlobalFunc.ItemIsLost(suitDataByID[i].id))
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SuitItemIsLost"));
                break;
            }
        }
        Timer.StartCoroutine(this.TryOnSuit(suitDataByID));
    }

    public void ChangeIsSuitOpenState()
    {
        IsOpenSuit = true;
        this.SetButtonState(this.SuitButtons, this.IsOpenSuit);
    }

    /// <summary>
    /// Plays only the curtains, leaving the clothes unchanged.
    /// </summary>
    public void ProcessEmptySuit()
    {
        StartCoroutine(this.TryOnEmptySuit());
    }

    /// <summary>
    /// Same lost-item tip as ProcessSuit, but fills the grid with the suit's items instead of
    /// dressing them.
    /// </summary>
    public void RefreshSuitItemGrid(int suitid)
    {
        List<ItemData> suitDataByID = this.GetSuitDataByID(suitid);
        for (int i = 0; i < suitDataByID.Count; i++)
        {
            if (GlobalFunc.ItemIsLost(suitDataByID[i].id))
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SuitItemIsLost"));
                break;
            }
        }
        this.m_UiCtrl.RefreshItemGrid(suitDataByID, false);
        this.m_Sorts.PlayTween(this.m_CurSortState);
    }

    /// <summary>
    /// Positions in m_CustomSuits of suits with at least one item, in ascending order.
    /// </summary>
    private List<int> suitIndexs = new List<int>();

    private void Change2Index()
    {
        suitIndexs.Clear();
        for (int i = 0; i < this.m_CustomSuits.Count; i++)
        {
            if (this.m_CustomSuits[i].SuitIds.Count != 0)
            {
                suitIndexs.Add(i);
            }
        }
    }
    /// <summary>
    /// 获取当前套装的下个套装id
    /// </summary>
    private int GetNextSuitId(int curSuitId)
    {
        // Finds the shown suit's position and moves to the next entry of suitIndexs, wrapping from
        // the last to the first. With suitIndexs [0, 2, 3], position 2 moves to 3 and position 3
        // wraps to 0. An unknown current suit jumps to the last entry; no entries give -1.
        int index = GetSuitIndex(curSuitId);
        int curIndexMaxHas = suitIndexs.Count;
        if (index != -1)
        {
            if (curIndexMaxHas > 0)
            {
                if (curIndexMaxHas == 1)
                {
                    index = suitIndexs[0];
                }
                else if (index == suitIndexs[curIndexMaxHas - 1])
                {
                    index = suitIndexs[0];
                }
                else
                {
                    int tempIndex = 0;
                    for (int i = 0; i < suitIndexs.Count; i++)
                    {
                        if (suitIndexs[i] == index)
                        {
                            tempIndex = i;
                        }
                    }
                    index = suitIndexs[tempIndex + 1];
                }
                return this.m_CustomSuits[index].SuitId;
            }
        }
        else
        {
            if (curIndexMaxHas != 0)
            {
                index = suitIndexs[curIndexMaxHas - 1];
                return this.m_CustomSuits[index].SuitId;
            }
        }
        return -1;
    }



    /// <summary>
    /// Suits with no items are skipped, so their ids return -1.
    /// </summary>
    private int GetSuitIndex(int suitId)
    {
        for (int i = 0; i < this.m_CustomSuits.Count; i++)
        {
            if (this.m_CustomSuits[i].SuitIds.Count != 0)
            {
                if (this.m_CustomSuits[i].SuitId == suitId)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    private SuitData GetCustomSuitData(int suitId)
    {
        return this.m_CustomSuits.Find(a => a.SuitId == suitId);
    }
    /// <summary>
    /// A result of -1 or the same id means there is no other suit to show, so a tip is shown
    /// instead.
    /// </summary>
    public void OnNextSuitClick()
    {
        int nextSuitId = GetNextSuitId(curShowSuitId);
        if (nextSuitId == -1 || nextSuitId == curShowSuitId)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NotAnyCustomSuit"));
            return;
        }
        curShowSuitId = nextSuitId;
        this.ShowSuit(GetCustomSuitData(nextSuitId));
    }
    public new RoleCreation.Actor CurFitting { get { return base.CurFitting; } private set { base.CurFitting = value; } }
    public ItemShowType CurShowType
    {
        get
        {
            return this.m_CurShowType;
        }
    }

    /// <summary>
    /// Ids above 100 are looked up among the custom suits and others in SuitdataDB, so 101 is read
    /// from m_CustomSuits and 7 from the table. Ids with no item data are skipped.
    /// </summary>
    private List<ItemData> GetSuitDataByID(int suitid)
    {
        List<ItemData> list = new List<ItemData>();
        ItemData itemById = null;
        if (suitid > 100)
        {
            foreach (SuitData data in this.m_CustomSuits)
            {
                if (data.SuitId == suitid)
                {
                    foreach (int itemId in data.SuitIds)
                    {
                        itemById = ItemDB.Instance.GetItemById(itemId);
                        if (itemById != null)
                        {
                            list.Add(itemById);
                        }
                    }
                }
            }
        }
        else
        {
            SuitData suitData = SuitdataDB.Instance.GetSuitData(suitid);
            foreach (int itemId in suitData.SuitIds)
            {
                itemById = ItemDB.Instance.GetItemById(itemId);
                if (itemById != null)
                {
                    list.Add(itemById);
                }
            }
        }
        return list;
    }

    public bool IsFirstSort
    {
        get
        {
            return this.m_Sorts.IsFirstSort;
        }
    }

    public bool IsLastSort
    {
        get
        {
            return this.m_Sorts.IsLastSort;
        }
    }

    public List<SuitData> CustomSuits
    {
        get
        {
            return this.m_CustomSuits;
        }
    }

    public bool IsInSearchMode { get; set; }

    protected override GameScene CurLogicScene
    {
        get
        {
            return GameScene.Bag;
        }
    }

    public UI_BagCtrl UiCtrl
    {
        get
        {
            return this.m_UiCtrl;
        }
    }

    private Protocols.EquipBestScoreRsp equipScoreRsp { get; set; }
    /// <summary>
    /// An unnamed suit shows the "MySuit" constant followed by its id minus 100, so suit 102 shows
    /// the suffix 2. The suit is recorded as the selection for a later save.
    /// </summary>
    public void ShowSuitSettingDetail(SuitData data)
    {
        if (!string.IsNullOrEmpty(data.SuitName))
        {
            m_UiCtrl.ShowSuitSettingName(data.SuitName);
            this.m_CurSelectSuitData = data;
        }
        else
        {
            m_UiCtrl.ShowSuitSettingName(GameConstDB.Instance.GetConstByKey("MySuit") + (data.SuitId - 100).ToString());
            this.m_CurSelectSuitData = data;
        }

        this.m_UiCtrl.InitSaveSprite(m_UiCtrl.m_IsSelectSuitOpen);
        this.m_UiCtrl.CloseSuitSetting();
        m_UiCtrl.OpenSuitSettingUI();
    }

    /// <summary>
    /// Clears the item's new mark once the player uses it.
    /// </summary>
    private void UpdateNewItemPrompt(ItemData item)
    {
        if (GlobalFunc.IsNewItem(item.id))
        {
            GameMainController.Instance.GetPackageNetData.UseNewItem(item.id);
        }
    }

    /// <summary>
    /// Type 0 applies the level sort and 1 the acquire-time sort; any other value only reloads the
    /// filtered list.
    /// </summary>
    private void refreshDefalutItemGrid(int type)
    {
        this.m_CurItem = this.GetFilterItem(this.m_CurShowType);
        if (type == 0)
        {
            this.OnLevelSortClick();
        }
        else if (type == 1)
        {
            this.OnAchieveSortClick();
        }
    }

    private List<Item> GetFilterItem(ItemShowType type)
    {
        return GameMainController.Instance.GetPackageNetData.GetItemByShowType(type);
    }

    /// <summary>
    /// In search mode the UI's current search results are sorted; otherwise the filtered items are
    /// collected and sorted. The sort indicators then show the level sort as selected and the sort
    /// panel closes.
    /// </summary>
    public void OnLevelSortClick()
    {
        List<ItemData> list = new List<ItemData>();
        if (this.IsInSearchMode)
        {
            list = this.m_UiCtrl.CurItemData;
            list.Sort(new Comparison<ItemData>(BagCtrl.SortItems));
        }
        else
        {
            foreach (Item item in this.m_CurItem)
            {
                if (item != null)
                {
                    list.Add(item.ItemData);
                }
            }
            list.Sort(new Comparison<ItemData>(BagCtrl.SortItems));
        }
        this.m_UiCtrl.RefreshItemGrid(list, false);
        if (this.m_SortType != null)
        {
            this.m_SortType.spriteName = LevelSortSelect;
        }
        if (this.m_LevelSortType != null)
        {
            this.m_LevelSortType.spriteName = LevelSortSelect;
        }
        if (this.m_NewSortType != null)
        {
            this.m_NewSortType.spriteName = NewSortNotSelect;
        }

        this.m_UiCtrl.CloseSort();
    }

    /// <summary>
    /// Acquire time lives on the owned Item, so search results are mapped to owned items first and
    /// unowned ones drop out. Outside search the filtered list itself is reordered.
    /// </summary>
    public void OnAchieveSortClick()
    {
        List<ItemData> list = new List<ItemData>();
        if (this.IsInSearchMode)
        {
            List<Item> itemList = new List<Item>();
            foreach (ItemData item in this.m_UiCtrl.CurItemData)
            {
                if (GameMainController.Instance.GetPackageNetData.GetItemById(item.id) != null)
                {
                    itemList.Add(GameMainController.Instance.GetPackageNetData.GetItemById(item.id));
                }

            }
            itemList.Sort(new Comparison<Item>(BagCtrl.SortItemsByAchieve));
            foreach (Item item in itemList)
            {
                if (item != null)
                {
                    list.Add(item.ItemData);
                }
            }
        }
        else
        {
            this.m_CurItem.Sort(new Comparison<Item>(BagCtrl.SortItemsByAchieve));
            foreach (Item item in this.m_CurItem)
            {
                if (item != null)
                {
                    list.Add(item.ItemData);
                }
            }
        }
        if (this.m_SortType != null)
        {
            this.m_SortType.spriteName = this.NewSortSelect;
        }
        if (this.m_LevelSortType != null)
        {
            this.m_LevelSortType.spriteName = this.LevelSortNotSelect;
        }
        if (this.m_NewSortType != null)
        {
            this.m_NewSortType.spriteName = this.NewSortSelect;

        }
        this.m_UiCtrl.RefreshItemGrid(list, false);
        this.m_UiCtrl.CloseSort();
    }

    /// <summary>
    /// New items come first; otherwise higher level first, then lower id. Two non-new items at
    /// levels 3 and 5 give 5 - 3 = 2, so the level 5 item sorts first; two level 5 items with ids
    /// 10 and 7 give 10 - 7 = 3, so id 7 comes first.
    /// </summary>
    public static int SortItems(ItemData x, ItemData y)
    {
        if (x == null || y == null)
        {
            return -1;
        }
        int num = y.level - x.level;

        if (GlobalFunc.IsNewItem(x.id) == GlobalFunc.IsNewItem(y.id))
        {
            if (num == 0)
            {
                num = x.id - y.id;
            }
        }
        else
        {
            return GlobalFunc.IsNewItem(x.id) ? -1 : 1;
        }
        return num;
    }

    /// <summary>
    /// New items come first; otherwise the more recent UpdateTime sorts first, and equal times fall
    /// back to lower id first.
    /// </summary>
    public static int SortItemsByAchieve(Item x, Item y)
    {
        if (x == null || y == null)
        {
            return -1;
        }
        int num = x.UpdateTime > y.UpdateTime ? -1 : 1;

        if (x.UpdateTime == y.UpdateTime)
        {
            num = 0;
        }

        if (GlobalFunc.IsNewItem(x.ItemData.id) == GlobalFunc.IsNewItem(y.ItemData.id))
        {
            if (num == 0)
            {
                num = x.ItemData.id - y.ItemData.id;
            }
        }
        else
        {
            return GlobalFunc.IsNewItem(x.ItemData.id) ? -1 : 1;
        }
        return num;
    }

    /// <summary>
    /// Builds one cloth per type, walking the list backwards so an earlier item replaces a later
    /// one of the same type. The curtains close, the dress iterator is stepped one frame at a time,
    /// and the curtains stay shut for at least one second from the start: if closing and dressing
    /// took 0.4 seconds, it waits 0.6 more.
    /// </summary>
    private IEnumerator TryOnSuit(List<ItemData> datas)
    {
        this.m_PlayerShowCtrl.ResetPlayerRotate();
        if (datas != null)
        {
            Dictionary<ItemType, FittingItemInfo> suitDic = new Dictionary<ItemType, FittingItemInfo>(datas.Count);
            FittingItemInfo info = null;
            for (int i = datas.Count - 1; i >= 0; --i)
            {
                info = GlobalFunc.GetFittingInfo(datas[i]);
                // A missing info is skipped here and by the check on the next line.
                if (info != null) this.UpdateNewItemPrompt(info.GetItemData);
                if (info != null && !GlobalFunc.ItemIsLost(info.itemid))
                {
                    suitDic[info.type] = info;
                }
            }

            float startTime = Time.time;

            bool isClosed = false;
            m_CurtainL.SetOnFinished(() =>
            {
                isClosed = true;
            });
            m_CurtainL.PlayForward();
            m_CurtainR.PlayForward();

            while (!isClosed)
            {
                yield return null;
            }

            // The dictionary passes through GlobalFunc.LostItemAddDefaultCloths before dressing.
            var itor = CurFitting.DressTargetCloths(GlobalFunc.LostItemAddDefaultCloths(suitDic));
            while (itor.MoveNext()) yield return null;

            this.m_UiCtrl.ChangeItemUseState();
            float timeDiff = Time.time - startTime;
            if (timeDiff >= 1.0f)
            {
                yield return null;
                m_CurtainL.PlayReverse();
                m_CurtainR.PlayReverse();
            }
            else
            {
                yield return new WaitForSeconds(1.0f - timeDiff);
                m_CurtainL.PlayReverse();
                m_CurtainR.PlayReverse();
            }

        }
    }

    private IEnumerator TryOnEmptySuit()
    {
        m_CurtainR.PlayForward();
        m_CurtainL.PlayForward();
        m_CurtainR.PlayForward();
        yield return new WaitForSeconds(1.0f);
        m_CurtainL.PlayReverse();
        m_CurtainR.PlayReverse();

    }

    /// <summary>
    /// Steps the dress iterator inside this coroutine, yielding one frame per step.
    /// </summary>
    private IEnumerator ChangeCloth(Dictionary<ItemType, FittingItemInfo> equips)
    {
        IEnumerator itor = null;
        itor = CurFitting.DressTargetCloths(equips);
        while (itor.MoveNext()) yield return null;
    }

    /// <summary>
    /// One extra frame passes after dressing before the dress-up effect plays for the item's type
    /// and part.
    /// </summary>
    private IEnumerator TryOnClothAndFocus(FittingItemInfo data)
    {
        this.m_PlayerShowCtrl.ResetPlayerRotate();
        IEnumerator itor = CurFitting.TryOnCloth(data);
        while (itor.MoveNext()) yield return null;
        yield return null;
        if (null != this.dressupCtrl)
        {
            this.dressupCtrl.PlayDressUpEffect(data.GetItemData.type, data.GetItemData.ClothPart);
        }
    }

    /// <summary>
    /// Opens the suit list on tab 4 with the filter cleared; custom suits are listed before the
    /// server suits, and IsSuit stays true until the next filter tab.
    /// </summary>
    public void DisplaySuitUI()
    {
        IsOpenSuit = true;
        SetButtonState(this.SuitButtons, !this.IsOpenSuit);
        IsOpenHistory = false;
        SetButtonState(this.RecallBttons, !this.IsOpenHistory);
        m_Sorts.ReSetState(4);
        m_Sorts.PlayTween(4);
        m_UiCtrl.SetSortButton(false);
        this.m_CurSortState = 4;
        this.CancleFilterSelect();
        m_SuitsList.Clear();
        m_SuitsList.AddRange(m_CustomSuits);
        var suitDatas = GlobalNetworkDB.Instance.GetSuitDatas();
        m_SuitsList.AddRange(suitDatas);
        this.m_UiCtrl.RefreshSuitGrid(m_SuitsList, false);
        this.IsSuit = true;
    }

    /// <summary>
    /// Returns the last suit in m_SuitsList with the id, or a new empty SuitData when none matches;
    /// the list is filled only by DisplaySuitUI.
    /// </summary>
    public SuitData GetSuitNameByID(int id)
    {
        SuitData sttData = new SuitData();
        foreach (SuitData suitData in m_SuitsList)
        {
            if (suitData.SuitId == id)
            {
                sttData = suitData;
            }
        }
        return sttData;
    }

    public void CancleFilterSelect()
    {
        this.m_CurShowType = ItemShowType.None;
    }

    /// <summary>
    /// Unbinds the effects and destroys the controller, clearing the field so InitFittingEffect can
    /// attach a new one.
    /// </summary>
    private void FinitFittingEffect()
    {
        if (null != this.dressupCtrl)
        {
            this.dressupCtrl.DebindEffect();
            UnityEngine.Object.Destroy(this.dressupCtrl);
            this.dressupCtrl = null;
        }
    }

    /// <summary>
    /// Handler for every finished dress-up; the dressing motion plays only for an item that is now
    /// worn and is not a default equip.
    /// </summary>
    private void ChangeItemUsedState(FittingItemInfo itemInfo)
    {
        this.m_UiCtrl.ChangeItemUseState();
        m_UiCtrl.ShowStatusFilter();
        if (CurFitting.IsOnCloth(itemInfo) && !CurFitting.IsDefaultEquip(itemInfo))
        {
            this.PlayDressingAnimation(itemInfo.type);
        }
    }

    private void PlayDressingAnimation(ItemType type)
    {
        GameMainController.Instance.GetMainPlayerMotionCtrl().PlayDressUpMotion(type);
    }

    /// <summary>
    /// Sends the clothes worn now, tagged with the actor's dress-up mode; SyncUserSuitEquips sends
    /// the saved suitItems snapshot instead.
    /// </summary>
    private void SyncUserCurEquips()
    {
        Protocols.ItemBatchEquipReq req = new Protocols.ItemBatchEquipReq();
        req.type = (int)CurFitting.CurDressUpMode;
        foreach (FittingItemInfo info in CurFitting.CurrentCloths.Values)
        {
            if (info != null)
            {
                req.items.Add(new Protocols.ItemPositon { itemId = info.GetItemData.id });
            }
        }
        NetworkLogic.SendProto(req, true);
    }

    private void SyncUserSuitEquips()
    {
        Protocols.ItemBatchEquipReq req = new Protocols.ItemBatchEquipReq();
        req.type = (int)CurFitting.CurDressUpMode;
        foreach (FittingItemInfo info in suitItems.Values)
        {
            if (info != null)
            {
                req.items.Add(new Protocols.ItemPositon { itemId = info.GetItemData.id });
            }
        }
        NetworkLogic.SendProto(req, true);
    }

    /// <summary>
    /// Blocks input on the player view, then waits a frame and schedules the grade scene for when
    /// layer 0 of the body animator passes 90 percent of its state. The level id, score, rank
    /// notice and any unlocked boyfriend id are passed on.
    /// </summary>
    private IEnumerator SwithToGoGrade(Protocols.CalculateScoreRsp rsp, Protocols.LevelRankUpdateNtf ntf)
    {
        m_PlayerShowCtrl.ResetPlayerRotate();
        m_PlayerShowCtrl.collider.enabled = false;
        this.OnDisableEx();
        yield return null;

        Animator animator = GameMainController.Instance.GetMainPlayerMotionCtrl().mBodyAnim;
        Timer.RegEventSchedule(() =>
        {
            return animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f;
        },
        () =>
        {
            SceneManager.Instance.ShowScene(GameScene.Grade, LoadingType.General, CurStateLevelId, rsp, ntf, m_UnlockBoyFriendId);

        }, true);
    }

    /// <summary>
    /// Stores worn ids, each followed by a bar, such as "12|40|", under the given PlayerPrefs key.
    /// </summary>
    private void SaveCurrentRecode(string savekey)
    {
        StringBuilder builder = new StringBuilder();
        foreach (FittingItemInfo info in CurFitting.CurrentCloths.Values)
        {
            if (info == null)
            {
                continue;
            }
            builder.Append(info.GetItemData.id + "|");
        }
        PlayerPrefs.SetString(savekey, builder.ToString());
    }

    /// <summary>
    /// Success runs m_QuitTo once and clears it. Failure logs, re-enables input and turns a pending
    /// save (true) back into null, while a back state of false stays.
    /// </summary>
    private void OnItemBatchEquipRsp(Protocols.Protocol proto)
    {
        Protocols.ItemBatchEquipRsp rsp = proto.GetBody() as Protocols.ItemBatchEquipRsp;
        if (rsp != null)
        {
            if (rsp.errCode == Protocols.ErrorCode.EnumErrorCode.SUCCESS)
            {
                GlobalFunc.InvokeCallback(this.m_QuitTo);
                this.m_QuitTo = null;
            }
            else
            {
                Logger.LogError("ItemBatchEquipRsp errCode = " + rsp.errCode);
                this.eventCamera.enabled = true;
                if (this.isSaveEquip == true) this.isSaveEquip = null;
            }
        }
        else
        {
            Logger.LogError("OnItemBatchEquipRsp's parameter 'proto' is null.");
        }
    }

    /// <summary>
    /// Whichever of the rank notice and the score reply arrives second starts the grade transition.
    /// </summary>
    private void OnRankUp(Protocols.Protocol msgEntry)
    {
        Protocols.LevelRankUpdateNtf ntf = msgEntry.GetBody() as Protocols.LevelRankUpdateNtf;
        if (ntf != null)
        {
            this.levelRankNtf = ntf;
        }
        this.ShowGrade();
    }

    private void ShowGrade()
    {
        if ((this.levelRankNtf != null) && (this.scoreData != null))
        {
            StartCoroutine(this.SwithToGoGrade(this.scoreData, this.levelRankNtf));
        }
    }

    /// <summary>
    /// On an error, m_QuitTo is rebound to RequestScores so a later successful save asks for the
    /// score again. Input is re-enabled and the save state cleared for every reply.
    /// </summary>
    private void OnCalculateScoreRsp(Protocols.Protocol proto)
    {
        Protocols.CalculateScoreRsp rsp = NetworkLogic.ParseProtocol<Protocols.CalculateScoreRsp>(proto);
        if (rsp != null)
        {
            if (rsp.ErrCode == Protocols.ErrorCode.EnumErrorCode.SUCCESS)
            {
                this.scoreData = rsp;
                this.ShowGrade();
            }
            else
            {
                this.m_QuitTo = new Action(this.RequestScores);
                GlobalFunc.ShowNetworkError(rsp.ErrCode);
                Logger.LogWarning(string.Format("CalculateScoreRsp response error : {0}", rsp.ErrCode));
            }
        }
        this.eventCamera.enabled = true;
        this.isSaveEquip = null;
    }

    private void OnBuyTipsRsp(Protocols.Protocol proto)
    {
        if (this.m_scenarioTipsControl != null)
        {
            this.m_scenarioTipsControl.OnBuyTipsRsp(proto);
        }
    }

    /// <summary>
    /// Kept for the grade scene; it stays null when no unlock arrives.
    /// </summary>
    private void OnBoyFriendUnlockNtf(Protocols.Protocol proto)
    {
        Protocols.BoyFriendUnlockNtf ntf = NetworkLogic.ParseProtocol<Protocols.BoyFriendUnlockNtf>(proto);
        if ((ntf != null) && (ntf.ErrCode == Protocols.ErrorCode.EnumErrorCode.SUCCESS))
        {
            this.m_UnlockBoyFriendId = new int?(ntf.BoyFriendId);
        }
    }

    /// <summary>
    /// Opens the grade scene with the selection decorator and the reply.
    /// </summary>
    private void OnSelectionPlayerScoreRsp(Protocols.Protocol proto)
    {
        Protocols.GetEquipsScoreRsp rsp = proto.GetBody() as Protocols.GetEquipsScoreRsp;
        if (rsp != null)
        {
            if (rsp.ErrCode == Protocols.ErrorCode.EnumErrorCode.SUCCESS)
            {
                GradeController.GradeSelectionDecorator decorator = new GradeController.GradeSelectionDecorator();
                SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Grade, decorator, new object[] { rsp });
            }
            else
            {
                Logger.LogError("[NetRsp]SelectionCompetitionRSP has error " + rsp.ErrCode);
            }
        }
    }

    /// <summary>
    /// Looks up the chapter map and then the level; a miss at either step returns early and leaves
    /// both records null.
    /// </summary>
    private void IsGetLastEquip(LevelData id)
    {
        Protocols.OtomeMapData data = null;
        GlobalNetworkDB.Instance.MapDatas.TryGetValue(id.ChapterId, out data);
        if (data == null)
        {
            return;
        }
        Protocols.OtomeLevel level = null;
        data.Levels.TryGetValue(id.Id, out level);
        if (level == null)
        {
            return;
        }
        if (level.LastEquips.Count != 0)
        {
            this.ShowRecall(true);
            this.LastEquips = level.LastEquips;
        }
        if (level.BestEquips.Count != 0)
        {
            this.BestEquips = level.BestEquips;
        }
    }

    /// <summary>
    /// Type 1 uses the best record and type 0 the last. A lost item only triggers a tip; an empty
    /// converted list shows the no-record tip, otherwise the grid shows the record and the actor is
    /// dressed in its items that are not lost, on tab 3.
    /// </summary>
    private void TryOnHistoryClothes(int type)
    {
        bool flag = true;
        List<int> list = null;
        if (type == 1)
        {
            list = this.BestEquips ?? new List<int>();

            for (int i = 0; i < list.Count; i++)
            {
                if (GlobalFunc.ItemIsLost(list[i]))
                {
                    TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("HistoryItemIsLost"));
                    break;
                }
            }
            if (this.m_bestequip.Count == 0)
            {
                flag = false;
            }
            else
            {
                this.m_UiCtrl.RefreshItemGrid(this.m_bestequip, this.IsSuit);
                list = this.BestEquips;
            }
        }
        else if (type == 0)
        {
            list = this.LastEquips ?? new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                if (GlobalFunc.ItemIsLost(list[i]))
                {
                    TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("HistoryItemIsLost"));
                    break;
                }
            }
            if (this.m_curequip.Count == 0)
            {
                flag = false;
            }
            else
            {
                this.m_UiCtrl.RefreshItemGrid(this.m_curequip, this.IsSuit);
                list = this.LastEquips;
            }
        }
        if (!flag)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NotRecord"));
        }
        else
        {
            this.m_UiCtrl.SetSortButton(false);

            FittingItemInfo item = null;
            Dictionary<ItemType, FittingItemInfo> dic = new Dictionary<ItemType, FittingItemInfo>();
            for (int i = 0; i < list.Count; i++)
            {
                if (!GlobalFunc.ItemIsLost(list[i]))
                {
                    item = new FittingItemInfo(list[i]);
                    dic.Add(item.type, item);
                }
            }
        
            Timer.StartCoroutine(this.ChangeCloth(GlobalFunc.LostItemAddDefaultCloths(dic)));
            this.m_UiCtrl.ChangeItemUseState();
            this.m_Sorts.PlayTween(3);
            this.m_CurSortState = 3;
        }
    }

    /// <summary>
    /// Appends, without clearing, every id found in ItemDB whose item id is above 10; null lists do
    /// nothing.
    /// </summary>
    private void OnRecallBestOrLastEquip(List<int> equips, List<ItemData> outEquips)
    {
        if (equips == null || outEquips == null)
        {
            return;
        }
        for (int i = 0; i < equips.Count; i++)
        {
            ItemData itemById = ItemDB.Instance.GetItemById(equips[i]);
            if (itemById == null)
            {
                continue;
            }
            if (itemById.id > 10)
            {
                outEquips.Add(itemById);
            }
        }
    }
    #region PK装备方案处理
    /// <summary>
    /// PK服装预览
    /// </summary>
    public class BagPkDressUpDecorator : AbsModuleInOutDecorator
    {
        private BagCtrl bagCtrl;

        /// <summary>
        /// Keeps the bag controller the module casts to; a failed cast is only logged.
        /// </summary>
        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            this.bagCtrl = ctrl as BagCtrl;
            if (this.bagCtrl == null)
            {
                Logger.LogError("ctrl can't convert to BagCotroller.");
            }
        }

        /// <summary>
        /// The jump type is set before CommonInit, because ProcessDressUp inside it reads the type;
        /// for PK that dresses the default clothes.
        /// </summary>
        public override void InitSync(object[] args)
        {
            this.bagCtrl.curJumpType = BagRuntimeSceneData.BagJumpType.Pk2Bag;
            this.bagCtrl.CommonInit();
            this.bagCtrl.PkInitLogic();
        }

        /// <summary>
        /// Runs the bag's own finalize on the bag as coroutine host; the scenario and guild
        /// decorators use the game main controller as host.
        /// </summary>
        public override IEnumerator FinilizeAsync()
        {
            if (this.bagCtrl != null)
            {
                yield return this.bagCtrl.StartCoroutine(this.bagCtrl.FinilizeAsync());
            }
        }
    }
    #endregion

    #region
    /// <summary>
    /// 剧情试穿
    /// </summary>
    public class BagScenarioDecorator : AbsModuleInOutDecorator
    {
        private BagCtrl bagCtrl;

        /// <summary>
        /// The scenario jump type is set as soon as the module is decorated.
        /// </summary>
        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            this.bagCtrl = ctrl as BagCtrl;
            this.bagCtrl.curJumpType = BagRuntimeSceneData.BagJumpType.Scenario2Bag;
        }

        /// <summary>
        /// Takes the level id from the scenario controller before CommonInit dresses the actor.
        /// </summary>
        public override void InitSync(object[] args)
        {
            if (ScenarioController.Instance != null)
            {
                this.bagCtrl.CurStateLevelId = ScenarioController.Instance.LevelID;
            }
            this.bagCtrl.CommonInit();
            this.bagCtrl.ScenarioInitLogic();
        }

        public override IEnumerator FinilizeAsync()
        {
            yield return GameMainController.Instance.StartCoroutine(this.bagCtrl.CommonFinallyAsync());
        }


    }
    #endregion

    #region 社团试穿
    public class BagSociatyMapDecorator : AbsModuleInOutDecorator
    {
        private BagCtrl bagCtrl;

        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            this.bagCtrl = ctrl as BagCtrl;
        }

        /// <summary>
        /// The level id comes from argument 0 when given; the jump type is set before CommonInit so
        /// ProcessDressUp dresses the actor's original clothes.
        /// </summary>
        public override void InitSync(object[] args)
        {
            this.bagCtrl.curJumpType = BagRuntimeSceneData.BagJumpType.SociatyMap2Bag;
            if (args != null && args.Length >= 1)
            {
                this.bagCtrl.CurStateLevelId = GlobalFunc.ArgsParse<int>(0, args);
            }
            this.bagCtrl.CommonInit();
            this.bagCtrl.SociatyJumpInit();
        }

        public override IEnumerator FinilizeAsync()
        {
            yield return GameMainController.Instance.StartCoroutine(this.bagCtrl.CommonFinallyAsync());
        }
    }
    #endregion
}
