/*
 * Drives the treasure-box scene. Registering network handlers sends a mall-list request and a
 * box-info request. Only a successful info reply builds the page: it publishes Instance, takes the
 * main actor, wires the raycast camera, fills the UI and the exchange mall, then hides the general
 * loading screen once the UI has created its player item. A draw request stores the caller's
 * callback and a busy flag; the draw reply clears both and runs the callback only on success.
 * Awake moves the raycast camera and the center controller to the scene root, and OnDestroy clears
 * Instance, destroys the camera and releases the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocols;
using RoleCreation;


public class TreasureBoxController : UiLogicBase
{
    private UI_TreasureBox m_UIControl;

    /// <summary>
    /// Assigned only in InitTreasurePage, after a successful info reply, and cleared in OnDestroy,
    /// so it is null until the page is built.
    /// </summary>
    public static TreasureBoxController Instance = null;
    // Tree摇树动画控制器
    [SerializeField]
    TreasureBoxAnimController TreTweemAnimController;
    // 宝盒女友转盘
    [SerializeField]
    private TreBoyFriendController TreBoyFriendCenterController;
    // 射线控制
    [SerializeField]
    private RaycastInput m_RayCast;
    // 射线拾取相机
    [SerializeField]
    private Camera m_Raycamera;

    [SerializeField]
    private TreasureBoxMallController mallCtrl;

    private Actor m_Fitting;

    private Dictionary<int, int[]> m_TreCoolDownInfos = null;

    public Dictionary<int, int[]> TreCoolDownInfos { get { return m_TreCoolDownInfos; } }

    /// <summary>
    /// True from sending a draw request until its reply arrives, whether that reply succeeds or
    /// fails.
    /// </summary>
    public bool IsPlayingDrawAnim { get { return isPlayDrawAnim; } }

    /// <summary>
    /// Holds one pending callback; a second draw click before the reply overwrites the first, so
    /// only the latest callback can run.
    /// </summary>
    private Action m_DrawTreasureBoxCallBack = null;

    protected override GameScene CurLogicScene
    {
        get
        {
            return GameScene.TreasureBox;
        }
    }

    protected override void RegNetworkHandlers()
    {
        // The loading screen is hidden by this class itself once the page is ready (see
        // InitTreasurePage).
        m_CanHideLoading = false;
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_INFO_RSP, new NetworkEventHandler(OnTreasureBoxInitDataRsp));
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_COMPOUNDCLOVE_RSP, new NetworkEventHandler(OnExchangFourLeafRsp));
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_MALLLIST_RSP, new NetworkEventHandler(OnTreasureBoxMallListRsp));
        AddNetworkHandler(ProtoID.CMD_TREASUREBOX_LUCKYDRAW_RSP, new NetworkEventHandler(OnDrawTreasureBoxRsp));
        // Both requests are sent after the handlers above are added, so their replies always find
        // a handler.
        NetworkLogic.SendProto(new TreasureBoxMallListReq());
        NetworkLogic.SendProto(new TreasureBoxInfoReq());
    }

    public override void InitSync(object[] args)
    {
        // Cached here because the reply handlers, RevertToStart and OnDestroy all go through
        // m_UIControl.
        m_UIControl = GetComponent<UI_TreasureBox>();
        m_UIControl.InitUI();
    }

    private void InitTreasurePage()
    {
        // Resets the draw flag, so a rebuilt page starts with no draw in progress.
        isPlayDrawAnim = false;
        TreasureBoxController.Instance = this;
        InitLogicData();
        InitUiControl();
        // The first delegate is the condition (the UI has created its player item) and the second
        // hides the general loading screen.
        Timer.RegEventSchedule(new CondAction(delegate()
        {
            return m_UIControl.IsCreatedPlayerItem();
        }),
        delegate()
        {
            LoadingManager.Instance.Hide(LoadingType.General, true);
        },
         true);
    }

    private void InitLogicData()
    {
        // With no GameMainController the method returns early, leaving m_Fitting unset and the
        // raycast camera unassigned.
        if (!GlobalFunc.CheckField("", GameMainController.Instance))
        {
            return;
        }
        // This is the actor whose stored clothes RevertToOriginClothes puts back on.
        m_Fitting = GameMainController.Instance.MainActor;
        InitAnim();
    }

    private void InitAnim()
    {
        m_RayCast.RayCamera = m_Raycamera;
    }

    private void InitUiControl()
    {
        m_UIControl.InitTreasureBoxPageData();
        mallCtrl.InitExchangeMall();
    }

    // 将当前页面宝盒女友对象完全置中
    public void CenterOnBoyFriend(Transform boyfriendObj)
    {
        TreBoyFriendCenterController.CenterOnObj(boyfriendObj);
    }

    // 返回正常状态
    public void RevertToStart()
    {
        m_UIControl.OnExchangeBackBtnClick();
    }

    // 将自身脱下的衣服从存储那里换上
    public void RevertToOriginClothes()
    {
        // Run as a coroutine on this component, so Unity stops it if this object is destroyed.
        StartCoroutine(m_Fitting.DressOrigialCloths(null));
    }

    /// <summary>
    /// 收到宝盒信息返回协议回调
    /// </summary>
    private void OnTreasureBoxInitDataRsp(Protocol proto)
    {
        TreasureBoxInfoRsp infoRsp = proto.GetBody() as TreasureBoxInfoRsp;
        // On a null body or an error code the page is not built and a network-error tip is shown
        // instead.
        if (infoRsp != null && infoRsp.errCode == Error.ErrorID.SUCCEED)
        {
            InitTreasurePage();
        }
        else
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("NetError"), null, null, true);
            Logger.LogError("TreasureBoxInfoRsp  is null or error.");
        }
    }

    /// <summary>
    /// 收到交换四叶草返回协议回调
    /// </summary>
    private void OnExchangFourLeafRsp(Protocol proto)
    {
        TreasureBoxCompoundCloveRsp compoundRsp = proto.GetBody() as TreasureBoxCompoundCloveRsp;
        if (compoundRsp != null && compoundRsp.errCode == Error.ErrorID.SUCCEED)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SynthFourLeafSuccess"));
            // After a successful compound, the leaf counts shown in the UI are refreshed from
            // current data.
            m_UIControl.UpdateLeafCounts();
        }
        else
        {
            Logger.LogError(string.Format("TreasureBoxCompoundCloveRsp has error ,the error is {0}", compoundRsp.errCode));
        }
    }

    // 抽取答谢宝盒按钮点击
    public void DrawTreasureBoxBtnClick(int id, Action mCallBack)
    {
        // 发抽取宝盒请求
        TreasureBoxLuckyDrawReq luckyDrawReq = new TreasureBoxLuckyDrawReq();
        luckyDrawReq.treasureBoxId = id;
        NetworkLogic.SendProto(luckyDrawReq);
        // The callback and the draw flag are set after sending; the draw's reply clears them.
        m_DrawTreasureBoxCallBack = mCallBack;
        isPlayDrawAnim = true;
    }

    /// <summary>
    /// 收到抽取宝盒返回协议回调
    /// </summary>
    private void OnDrawTreasureBoxRsp(Protocol proto)
    {
        TreasureBoxLuckyDrawRsp luckyDrawRsp = proto.GetBody() as TreasureBoxLuckyDrawRsp;
        // The flag and callback are cleared before the result is checked, so a failed or
        // unparsable reply still unlocks the next draw. The callback is copied to a local first,
        // so one that starts a new draw keeps its own new callback.
        isPlayDrawAnim = false;
        Action callBack = m_DrawTreasureBoxCallBack;
        m_DrawTreasureBoxCallBack = null;
        if (luckyDrawRsp != null && luckyDrawRsp.errCode == Error.ErrorID.SUCCEED && callBack != null)
        {
            callBack();
        }
    }

    public void OnTreasureBoxMallListRsp(Protocol proto)
    {
        TreasureBoxMallListRsp rsp = NetworkLogic.ParseProtocol<TreasureBoxMallListRsp>(proto);
        if (rsp != null && rsp.errCode == Error.ErrorID.SUCCEED)
        {
        }
    }
    private bool isPlayDrawAnim = false;

    void Awake()
    {
        if (m_Raycamera != null)
        {
            // After detaching to the root, local scale equals world scale, so it is reset to one
            // to drop any scale inherited from the old parent.
            m_Raycamera.transform.parent = null;
            m_Raycamera.transform.localScale = Vector3.one;
        }

        // The center controller is also moved to the root, so its transform no longer follows this
        // object's parents.
        TreBoyFriendCenterController.transform.parent = null;
    }

    void OnDestroy()
    {
        TreasureBoxController.Instance = null;
        // The camera was detached in Awake, so it is not destroyed along with this object's
        // hierarchy and is destroyed here.
        GameObject.Destroy(m_Raycamera);
        m_UIControl.OnRelease();
    }

}

/// <summary>
/// Plain data holder with two limit counts, a list of effect transforms and a mall type; it has no
/// behavior.
/// </summary>
public class WichCacheData
{
    public int AllLimitNumber;
    public int ExistenceLimitNumber;
    public List<Transform> Effect;
    public TreasureMallType MallType;
}
