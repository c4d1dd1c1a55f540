/*
 * Runs the vertical boyfriend screen. InitAsync takes the static table singleton and the network
 * data, then builds one character model for each entry in NetDB.BoyFriendList, driving each role
 * loader frame by frame; InitSync then opens the selection view. Each Show method first
 * deactivates the defaultHideViews objects and then opens one panel, and CurStaticData and
 * CurNetData are set only by ShowPersonalView. Info update notifications change NetDB only when
 * the version check passes, and FinilizeSync destroys the scenario controller if it was built and
 * every role and model. Two nested decorators change how the screen is entered: from an item
 * source, or back from the mall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class BoyFriendCtrlVertical : UiLogicBase
{
#region Inspector
    [SerializeField]
    private UIBoyfriendSelectCtrlVertical uiSelectCtrl;
    [SerializeField]
    private UIBoyfriendShowCtrlVertical uiShowCtrl;
    [SerializeField]
    private UISendGiftCtrlVertical uiSendGiftCtrl;
    [SerializeField]
    private UIBoyfriendWorkCtrlVertical uiWorkCtrl;
    [SerializeField]
    private UILoveNoteCtrlVertical uiLoveNoteCtrl;
    [SerializeField]
    private UIDateMapCtrlVertical uiDateMapCtrl;
    [SerializeField]
    private UIDateHistoryCtrlVertical uiHistoryCtrl;
    [SerializeField]
    private UIScenarioSelectCtrlVertical uiScenarioSelectCtrl;
    public UIFavorTipsCtrlVertical FavorTipsCtrl;

    [SerializeField]
    private GameObject[] defaultHideViews;
    [SerializeField]
    private ScenarioController scenarioUIPrefab;
#endregion

    public BoyFriendInfoDBVertical StaticDB;
    public BoyFriendNetworkDB NetDB;
    
#region Actors And Models
    /// <summary>
    /// Keyed by boyfriend id. The capacity of 3 only presizes the dictionary; more entries still
    /// fit.
    /// </summary>
    public Dictionary<int, BoyFriendModel> Models = new Dictionary<int, BoyFriendModel>(3);
#endregion

#region Properties
    private BoyFriendScenarioCtrl scenarioCtrl;
    /// <summary>
    /// Built on first read of this property. FinilizeSync checks the backing field, so a controller
    /// that was never read is never created just to be destroyed.
    /// </summary>
    public BoyFriendScenarioCtrl ScenarioCtrl
    {
        get 
        {
            if (scenarioCtrl == null)
            {
                scenarioCtrl = new BoyFriendScenarioCtrl(scenarioUIPrefab, this);
            }
            return scenarioCtrl;
        }
    }
    public BoyFriendData CurStaticData { get; private set; }
    public BoyFriendNetData CurNetData { get; private set; }
#endregion
    
#region Actor Methods
    // just create one NPC
    public IEnumerator CreateBoyFriendActor(int boyfriendId)
    {
        // An id that already has a model returns at once, so repeat calls load the role only once.
        if (Models.ContainsKey(boyfriendId))
            yield break;
        
        BoyFriendData staticData = StaticDB.GetBoyFriendData(boyfriendId);
        // An id missing from the static table ends the coroutine without adding a model.
        if (staticData == null)
            yield break;
        
        var order = new RoleCreation.CharacterOrder();
        order.actorType = _GetCharacterType(boyfriendId);
        order.RoleName = BoyFriendModel.GetModelName(boyfriendId);
        order.TranslateCloths(new List<string>(staticData.Equips));
        
        RoleCreation.RoleLoader loader = RoleCreation.RoleManager.Instance.CreateRole(order);
        // Steps the loader by hand and yields one frame per step, so a caller iterating this
        // coroutine waits until the role has loaded.
        while (loader.MoveNext())
            yield return null;
        
        BoyFriendModel model = null;
        // Another call may have added this id while this one was yielding; in that case the
        // existing model is reinitialised rather than replaced.
        if (Models.TryGetValue(boyfriendId, out model))
        {
            model.Reinit(boyfriendId);
        }
        else
        {
            model = new BoyFriendModel(boyfriendId);
            Models[boyfriendId] = model;
        }

        // motionInterval comes from the inspector field below and defaults to 1.
        model.MotionCtrl.InitMotionCtrl(model.AnimationCtrl, motionInterval, StaticDB.GetBoyFriendMotionCfg(boyfriendId));
    }

    public BoyFriendModel GetBoyfriendModel(int bfId)
    {
        BoyFriendModel model = null;
        if (!Models.TryGetValue(bfId, out model))
        {
            // A missing id is logged and null is returned, so callers must check the result.
            Logger.LogError("Can't find BoyFriendModel by bfId = " + bfId);
        }
        return model;
    }
    
    [SerializeField]
    private float motionInterval = 1f;

    /// <summary>
    /// Only ids 1, 2 and 3 map to the three male types; any other id, including 0 or negative ones,
    /// gets FemaleNpc.
    /// </summary>
    private CharacterType _GetCharacterType(int bfId)
    {
        switch (bfId)
        {
        case 1: return CharacterType.MaleNpc;
        case 2: return CharacterType.MaleNpc2;
        case 3: return CharacterType.MaleNpc3;
        default: return CharacterType.FemaleNpc;
        }
    }
#endregion

#region Show View Methods
    private void _HideViews()
    {
        // The objects are deactivated only when the CheckField call for defaultHideViews passes.
        if (GlobalFunc.CheckField("BoyFriendCtrlVertical._HideViews", defaultHideViews))
        {
            foreach (GameObject obj in defaultHideViews)
            {
                obj.SetActive(false);
            }
        }
    }

    public void ShowDefaultView()
    {
        _HideViews();
        uiSelectCtrl.ShowView();
    }
    
    public void ShowPersonalView(int boyfriendId)
    {
        _HideViews();
        // The current static and network records are stored, and NeedFocus is cleared on the
        // network record, before the personal view is shown.
        CurStaticData = StaticDB.GetBoyFriendData(boyfriendId);
        CurNetData = NetDB.GetBoyFriendInfo(boyfriendId);
        CurNetData.NeedFocus = false;
        uiShowCtrl.ShowView();
    }

    public void ShowSendGiftView()
    {
        _HideViews();
        uiSendGiftCtrl.ShowSelectView();
    }

    public void ShowWorkView()
    {
        _HideViews();
        uiWorkCtrl.ShowView();
    }
    
    public void ShowLoveNoteView()
    {
        _HideViews();
        uiLoveNoteCtrl.ShowLoveNote();
    }
    
    public void ShowDateMapView()
    {
        _HideViews();
        // The date map gets the area infos NetDB holds at the moment of the call.
        uiDateMapCtrl.ShowDateMap(NetDB.GetDateAreaInfos());
    }
    
    public void ShowHistoryView()
    {
        _HideViews();
        uiHistoryCtrl.ShowView();
    }

    public void ShowScenarioSelectView(int areaId)
    {
        _HideViews();
        uiScenarioSelectCtrl.ShowView(areaId);
    }
#endregion

#region Network Logic
    private void _OnBoyFriendInfoUpdateNtf(Protocols.Protocol proto)
    {
        if (NetDB == null)
        {
            Logger.LogError("NetDB is null.");
            return;
        }

        BoyFriendInfoUpdateNtf protoBody = NetworkLogic.ParseProtocol<BoyFriendInfoUpdateNtf>(proto);
        // Only a parsed body whose version CheckIsNewVersion accepts is applied. The version is
        // stored before the infos are updated.
        if (protoBody != null && NetDB.CheckIsNewVersion(protoBody.version))
        {
            NetDB.Version = protoBody.version;
            NetDB.UpdateBoyFriendInfos(protoBody);
        }
    }
#endregion

#region Overridings
    protected override
    void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_INFOUPDATE_NTF, _OnBoyFriendInfoUpdateNtf);
    }

    protected override
    GameScene CurLogicScene
    {
        get { return GameScene.BoyFriend; }
    }

    public override IEnumerator InitAsync(object[] args)
    {
        // Set first because CreateBoyFriendActor reads StaticDB.
        StaticDB = BoyFriendInfoDBVertical.Instance;

        _HideViews();
        NetDB = NetDataManager.GetNetDatas<BoyFriendNetworkDB>(NetDataType.BoyFriend);

        IEnumerator itor = null;
        // Actors are created one after another. Each finishes loading before the next begins.
        foreach (BoyFriendNetData data in NetDB.BoyFriendList)
        {
            itor = CreateBoyFriendActor(data.Id);
            while (itor.MoveNext()) yield return null;
        }
    }

    public override void InitSync(object[] args)
    {
        ShowDefaultView();
    }

    public override void FinilizeSync()
    {
        if (scenarioCtrl != null)
        {
            scenarioCtrl.DestroyScenario();
        }
        
        // Each role is removed by the model's name before its model is destroyed. The Models
        // dictionary itself is not cleared here.
        foreach (BoyFriendModel model in Models.Values)
        {
            RoleCreation.RoleManager.Instance.RemoveRole(model.ModelName);
            model.DestroyModel();
        }
    }
#endregion

#region Decorators
    /// <summary>
    /// Entry from an item source: it reads an ItemSourceInfo from args[0] and yields one frame if
    /// CheckField passes. FinilizeSync forwards to the controller.
    /// </summary>
    public class BoyFriendItemSrcDecorator : AbsModuleInOutDecorator
    {
        private BoyFriendCtrlVertical boyFriendCtrl = null;
        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            boyFriendCtrl = ctrl as BoyFriendCtrlVertical;
            if (boyFriendCtrl == null)
            {
                Logger.LogError("ctrl can't convert to BoyFriendController.");
            }
        }
        
        public override IEnumerator InitAsync(object[] args)
        {
            ItemSourceInfo srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
            if (!GlobalFunc.CheckField("BoyFriendItemSrcDecorator.InitAsync", srcInfo, boyFriendCtrl))
            {
                yield break;
            }

            yield return null;
        }
        
        public override void FinilizeSync()
        {
            boyFriendCtrl.FinilizeSync();
        }
    }
    
    /// <summary>
    /// Return from the mall. If the cast fails, it logs and switches to the Hall scene, and every
    /// later phase returns early.
    /// </summary>
    public class BoyFriendMallBackDecorator : AbsModuleInOutDecorator
    {
        private BoyFriendCtrlVertical targetCtrl = null;
        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            targetCtrl = ctrl as BoyFriendCtrlVertical;
            if (targetCtrl == null)
            {              
                Logger.LogError("ctrl can't convert to BoyFriendCtrlVertical.");
                SceneManager.Instance.ShowScene(GameScene.Hall);
            }
        }
        
        public override IEnumerator InitAsync(object[] args)
        {
            if (targetCtrl == null)
                yield break;

            // Runs the controller's InitAsync as a coroutine on the controller and waits for it to
            // finish.
            yield return targetCtrl.StartCoroutine(targetCtrl.InitAsync(args));
        }
        
        public override void InitSync(object[] args)
        {
            if (targetCtrl == null)
                return;

            targetCtrl.InitSync(args);
            
            // args[0] is the boyfriend id. The personal view sets the current records first, then
            // ShowSendGiftView hides the views again and opens gift selection for that boyfriend.
            int _bfId = GlobalFunc.ArgsParse<int>(0, args);

            targetCtrl.ShowPersonalView(_bfId);
            targetCtrl.ShowSendGiftView();
        }
        
        public override void FinilizeSync()
        {
            if (targetCtrl == null)
                return;

            targetCtrl.FinilizeSync();
        }
    }
#endregion
}
