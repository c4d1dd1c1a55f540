/*
 * Drives the client's connection lifecycle from a Unity component. Update drains every received
 * protocol, dispatches each through NetworkChangeManager and clears any pending response timeout
 * for that ID, then lets NetworkTransmitter send one queued body. Sends that expect a response
 * record a start time and handler keyed by the response ID, and a coroutine checks them once per
 * second. An unexpected disconnect or a heartbeat timeout leads to Reconnect, and once connected
 * ReLogin resends the stored ReloginReq; if still unconnected after PROTO_TIME_OUT, the player is
 * asked to retry or go back. Back2Login resets all of this and returns to the ThirdLogin scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Protocols;

public class NetworkLogic : NetworkBehaviour
{
    public const float LOGIN_TIME_OUT = 40f;  // 登录协议超时
    public const float PROTO_TIME_OUT = 20f;  // 一般的协议超时

    private NetworkController networkCtrl = NetworkController.Instance;

    /// <summary>
    /// Static handle to the first instance, set in Awake; the static members Connect, Enabled,
    /// Back2Login and SendProto all go through it.
    /// </summary>
    private static NetworkLogic networkLogic;

    private Protocol proto = null;

    /// <summary>
    /// Keyed by expected response ID, so at most one timeout is pending per response type; a second
    /// request for the same ID overwrites the start time and handler.
    /// </summary>
    private static Dictionary<ProtoID, float> protoTimes = new Dictionary<ProtoID, float>();
    private static Dictionary<ProtoID, Action> timeOutHandlers = new Dictionary<ProtoID, Action>();
    public static WaitForSeconds TimeOutPollingPeriod = new WaitForSeconds(1);

    private NetworkTransmitter networkSender = new NetworkTransmitter();

    private bool isConnected = false;           // 是否已成功连接的标记，网络重连之前会被设成false，在连接成功回包里设成true
    private KickReason? kickReason = null; // 被踢下线的原因
    private bool isHeartBeatBreak = false;      // 心跳超时造成的断线
    private bool isReconnecting = false;        // 是否处于自动重连状态
    public static ReloginReq ReloginReq = null;
    private HeartbeatInfo heartbeatInfo = new HeartbeatInfo(); // 心跳的包
    /// <summary>
    /// In seconds; OnHeartbeatCfgNtf replaces it with the server's interval.
    /// </summary>
    public static float HeartbeatInterval = 0.01f;         // 心跳时间
    private bool isTipsShowing = false;         // 是否正在显示断线提示

    public static void Connect()
    {
        // Skipped once a successful connected response has arrived; ResetConnectionStatus clears
        // the flag again on disconnect.
        if (networkLogic.isConnected)
        {
            return;
        }

        NetworkController.Instance.Connect(ServerConfig.ServerIP, ServerConfig.ServerPort);
    }

    public static bool Enabled
    {
        set { networkLogic.enabled = value; }
    }   

    private void ResetConnectionStatus()
    {
        isConnected = false;
        // Stops the transmitter from draining its queue; bodies queued meanwhile wait until
        // CanSend is set again.
        networkSender.CanSend = false;
    }

    public void ResetAllState()
    {
        // Turns this component off through the static handle; Back2Login turns it back on only
        // when already on the login scene.
        Enabled = false;
        ResetConnectionStatus();
        isHeartBeatBreak = false;
        isReconnecting = false;
        kickReason = null;
        timeOutHandlers.Clear();
        protoTimes.Clear();
        networkSender.ClearMsgPool();
        // Cancels every Invoke and InvokeRepeating on this component, including SendHeartBeat and
        // CheckReloginTimeOut.
        CancelInvoke();
    }

    //--------------------网络事件处理-------------------------
    private void OnNetworkConnected(Protocol msg)
    {
        Logger.Log("NetworkLogic.OnNetworkConnected.");
        ServerConnected body = ParseProtocol<ServerConnected>(msg);
        // Success marks the link usable. On the ThirdLogin scene a failure hides any loading
        // screen and shows an alert leading back to login; on other scenes a failure only reaches
        // the reconnect check below.
        if (body != null && body.success)
        {
            isConnected = true;
            networkSender.CanSend = true;
        }
        else if (SceneManager.CurScene == GameScene.ThirdLogin)
        {
            if (LoadingManager.Instance.IsLoading())
            {
                LoadingManager.Instance.Hide(LoadingManager.Instance.CurLoadingType, true);
            }
            string cannotConnect2Server = GameConstDB.Instance.GetConstByKey("CannotConnectToServerOnMobile");
            TipsManager.ShowTopmostTips(TopmostTipsType.Alert, cannotConnect2Server, Back2Login);
        }

        // Reached on either outcome; OnReconnected tries again in one second if isConnected is
        // still false.
        if(isReconnecting)
        {
            OnReconnected();
        }
    }

    private void OnNetworkDisconnected(Protocol msg)
    {
        ServerDisconnected body = (ServerDisconnected)msg.GetBody();

        Logger.LogWarning(string.Format("OnNetworkDisconnected : {0}", body.reason));
        ResetConnectionStatus();
        // Stops the heartbeat so no new heartbeat timeout starts while disconnected.
        CancelInvoke("SendHeartBeat");
        
        // Passive with a recorded kick shows a kick or duplicate-login alert that returns to
        // login. Passive without a kick, Exception, and Active after a heartbeat timeout all end
        // in the Exception case, which reconnects unless on ThirdLogin. A plain Active disconnect
        // does nothing more.
        switch (body.reason)
        {
            case DisconnReason.Passive:
                if (kickReason != null)
                {
                    switch (kickReason)
                    {
                        case KickReason.ServerKick:
                            {
                                string kick = GameConstDB.Instance.GetConstByKey("Kick");
                                TipsManager.ShowTopmostTips(TopmostTipsType.Alert, kick, Back2Login);
                            }
                            break;
                        case KickReason.AccountDuplicate:
                            {
                                string DuplicateLogin = GameConstDB.Instance.GetConstByKey("DuplicateLogin");
                                TipsManager.ShowTopmostTips(TopmostTipsType.Alert, DuplicateLogin, Back2Login);
                            }
                            break;
                        default:
                            {
                                string kick = GameConstDB.Instance.GetConstByKey("Kick");
                                TipsManager.ShowTopmostTips(TopmostTipsType.Alert, kick, Back2Login);
                            }
                            break;
                    }
                }
                else
                {
                    goto case DisconnReason.Exception;
                }
                break;
            case DisconnReason.Exception:
                if (SceneManager.CurScene != GameScene.ThirdLogin)
                {
                    Reconnect();
                }
                break;
            case DisconnReason.Active:
                if (isHeartBeatBreak) // 心跳超时
                {
                    // Cleared here so the next deliberate disconnect is not taken for a heartbeat
                    // failure.
                    isHeartBeatBreak = false;
                    goto case DisconnReason.Exception;
                }
                break;
            default:
                break;
        }
    }

    public static void Back2Login()
    {
        // Clears timers, queued sends, flags and pending invokes, then closes the session.
        networkLogic.ResetAllState();
        networkLogic.networkCtrl.Disconnect();

        if (SceneManager.CurScene == GameScene.ThirdLogin)
        {
            LoginController loginCtrl = SceneManager.Instance.CurSystemCtrl as LoginController;
            if (null != loginCtrl)
                loginCtrl.RenableLogin();
            // ResetAllState turned the component off; on the login scene it is turned back on so
            // Update keeps polling for the next login.
            Enabled = true;
        }
        else
        {
            if (GameMainController.Instance != null)
            {
                GameMainController.Instance.Reset();
            }           
            SceneManager.Instance.ShowScene(GameScene.ThirdLogin);
        }
    }
    //--------------------网络事件处理-------------------------
    private void Awake()
    {
        // Only the first instance becomes the static handle; later ones log a warning and are
        // never referenced by the static members.
        if (networkLogic == null)
        {
            networkLogic = this;
        }
        else
        {
            Logger.LogWarning("在多个GameObject上绑定了NetworkLogic脚本。");
        }
    }

    public override void OnEnableEx()
    {
        // Each enable starts its own polling coroutine.
        StartCoroutine(TimeOutPolling());
    }

    private void Start()
    {
        AddNetworkHandler(ProtoIDReserve.CMD_SERVER_CONNECTED, OnNetworkConnected);
        AddNetworkHandler(ProtoIDReserve.CMD_SERVER_DISCONNECTED, OnNetworkDisconnected);

        AddNetworkHandler(ProtoID.CMD_LOGIN_RELOGIN_RSP, OnRelogin);
        AddNetworkHandler(ProtoID.CMD_GATE_HEARTBEATCFG_NTF, OnHeartbeatCfgNtf);
        AddNetworkHandler(ProtoID.CMD_LOGIN_TOKEN_NTF, OnLoginTokenNtf);
        AddNetworkHandler(ProtoID.CMD_GATE_KICK_NTF, OnKickNtf);
    }

    void Update()
    {
        if (networkCtrl != null)
        {
            // Drains everything received since the last frame, one protocol at a time through the
            // proto field.
            while ((proto = networkCtrl.GetMessage()) != null)
            {
                try
                {
                    NetworkChangeManager.Notify(proto.GetID(), proto);
                    // A response arriving before its timeout clears it, so its handler never runs.
                    // If a handler throws, the exception is logged, the loop moves on, and that
                    // ID's timeout is not removed.
                    RemoveTimeOutHandler(proto.GetID());
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }
        else
        {
            networkCtrl = NetworkController.Instance;
        }

        // Sends at most one queued body per frame.
        networkSender.TrySendProtocol();
    }
    public static void SendProto(ProtoBody body, bool needRsp = false)
    {
        // In standalone mode nothing is queued and no waiting indicator is shown.
        if (GameMainController.Instance != null && GameMainController.Instance.StandaloneMode)
            return;

        if (networkLogic != null && networkLogic.networkSender != null)
        {
            networkLogic.networkSender.SendProtocol(body);
            // needRsp only shows the waiting indicator; it registers no timeout.
            if (needRsp)
            {
                LoadingManager.Instance.Show(LoadingType.Waiting, LoadingPos.General);
            }
        }
        else
        {
            Logger.LogError("networkLogic or networkSender is null.");
        }
    }
    
    /// <summary>
    /// Returns null with a warning when the protocol is null or its body is not a T, so callers
    /// must null-check the result.
    /// </summary>
    public static T ParseProtocol<T>(Protocol proto) where T : ProtoBody
    {
        if (proto == null)
        {
            Logger.LogWarning("Network response null Protocol instance for {0}.", typeof(T).Name);
            return default(T);
        }
        T body = proto.GetBody() as T;
        if (body == null)
        {
            Logger.LogWarning("ProtoBody can't convert to {0}", typeof(T).Name);
            return default(T);
        }
        return body;
    }
    public static void CreateReloginReq(UserLoginReq loginReq)
    {
        if (!GlobalFunc.CheckField("NetworkLogic.CreateReloginReq", loginReq))
        {
            return;
        }

        ReloginReq req = new ReloginReq();
        req.platformType = loginReq.platformType;
        req.account = loginReq.account;
        // If the login carried no password, the token is used as the password.
        req.password = loginReq.password ?? loginReq.token;
        req.puid = loginReq.puid;
        req.token = loginReq.token;
        ReloginReq = req;
        Logger.Log(string.Format("Create relogin req {0}:{1}", ReloginReq.account, ReloginReq.puid));
    }
    //--------------------网络检查超时-------------------------
    public static void SendProto(ProtoBody body, ProtoID rspProtoId, Action timeOutHandler, bool isShowWaiting = false)
    {
        // The clock starts at queueing, not at the actual send, which can come frames later
        // because the transmitter sends one body per frame and only while CanSend is true.
        protoTimes[rspProtoId] = Time.realtimeSinceStartup;
        timeOutHandlers[rspProtoId] = timeOutHandler;
        SendProto(body, isShowWaiting);
    }

    IEnumerator TimeOutPolling()
    {
        // Expired IDs are collected first and handled after the scan, because removing from
        // protoTimes while enumerating its keys would throw.
        List<ProtoID> timeOutList = new List<ProtoID>();
        while(true)
        {
            yield return TimeOutPollingPeriod;
            foreach (ProtoID key in protoTimes.Keys)
            {
                // Example: a request recorded at 100.0 s is still pending at 119.5 s and expires
                // on the first poll at or after 120.0 s, so handlers fire between 20 and about 21
                // seconds after queuing.
                if (Time.realtimeSinceStartup - protoTimes[key] >= NetworkLogic.PROTO_TIME_OUT)
                {
                    timeOutList.Add(key);
                }
            }
            int len = timeOutList.Count;
            for(int i = 0; i < len; ++i)
            {
                // The handler runs before the entry is removed, so a handler that registers the
                // same response ID again has that new entry removed on the next line.
                GlobalFunc.InvokeCallback(timeOutHandlers[timeOutList[i]]);
                RemoveTimeOutHandler(timeOutList[i]);
            }
            timeOutList.Clear();
        }
    }

    void RemoveTimeOutHandler(ProtoID protoId)
    {
        protoTimes.Remove(protoId);
        timeOutHandlers.Remove(protoId);
    }
    //---------------------断线重连，监听网络事件----------------
    void OnRelogin(Protocol msgentry)
    {
        Logger.Log("NetworkLogic.OnRelogin");

        // On the login scene relogin responses are ignored here.
        if (SceneManager.CurScene == GameScene.ThirdLogin)
        {
            return;
        }

        LoadingManager.Instance.ForceHide(LoadingType.Waiting);
        ReloginRsp rsp = (ReloginRsp)msgentry.GetBody();
        // A non-zero errorCode means the relogin failed. If a loading screen is still up after the
        // waiting indicator was forced off, the player is also sent back to login; otherwise the
        // heartbeat restarts.
        if (rsp.errorCode != 0)
        {
            Logger.LogWarning(string.Format("Relogin Error：{0}", rsp.errorCode));
            string reloginFailed = GameConstDB.Instance.GetConstByKey("ReloginFailed");
            TipsManager.ShowTopmostTips(TopmostTipsType.Alert, reloginFailed, Back2Login);
        }
        else if (LoadingManager.Instance.IsLoading())
        {
            string disconnected = GameConstDB.Instance.GetConstByKey("Disconnected");
            TipsManager.ShowTopmostTips(TopmostTipsType.Alert, disconnected, Back2Login);
        }
        else
        {
            SendHeartBeatCycle();
        }
    }
    void OnHeartbeatCfgNtf(Protocol msgentry)
    {
        Logger.Log("NetworkLogic.OnHeartbeatCfgNtf");
        HeartbeatCfgNtf body = ParseProtocol<HeartbeatCfgNtf>(msgentry);
        if (body != null)
        {
            // Example: an interval of 5000 gives a 5 second heartbeat.
            HeartbeatInterval = body.interval / 1000f;
            SendHeartBeatCycle();
        }
    }
    void SendHeartBeatCycle()
    {
        // Stops any running heartbeat and clears its pending timeout first, so a restart never
        // leaves two repeating invokes or a stale start time.
        CancelInvoke("SendHeartBeat");
        RemoveTimeOutHandler(ProtoID.CMD_GATE_HEARTBEAT_INFO_RSP);
        // A delay of 0 sends the first beat at once.
        InvokeRepeating("SendHeartBeat", 0, HeartbeatInterval);
    }

    void OnLoginTokenNtf(Protocol msgentry)
    {
        // Token updates are ignored when the stored request has platformType 0.
        if (ReloginReq.platformType == 0)
        {
            return;
        }

        LoginTokenNtf body = ParseProtocol<LoginTokenNtf>(msgentry);
        if (body != null)
        {
            if (!GlobalFunc.CheckField("NetworkLogic.OnLoginTokenNtf", ReloginReq))
            {
                return;
            }
            // Later relogins send this newest token as the password.
            ReloginReq.password = body.token;
        }
    }
 
    void OnKickNtf(Protocol msgentry)
    {
        KickNtf body = ParseProtocol<KickNtf>(msgentry);
        if (body == null)
        {
            return;
        }
        Logger.Log(string.Format("OnKickNtf reason:{0}", body.reason));
        // Only recorded here; the next Passive disconnect reads it to choose the alert.
        kickReason = body.reason;
    }
    void SendHeartBeat()
    {
        // While a heartbeat is still unanswered, later ones keep its start time.
        if (protoTimes.ContainsKey(ProtoID.CMD_GATE_HEARTBEAT_INFO_RSP))
        {
            SendProto(heartbeatInfo);
            return;
        }
        // A timeout is registered only for the first unanswered beat. If no heartbeat response
        // comes within PROTO_TIME_OUT, the flag set here makes the resulting Active disconnect go
        // through the reconnect path.
        SendProto(heartbeatInfo, ProtoID.CMD_GATE_HEARTBEAT_INFO_RSP,
            () =>
            {
                isHeartBeatBreak = true;
                networkCtrl.Disconnect();
            });
    }

    void Reconnect()
    {
        // While the reconnect-failed dialog is up, further attempts wait for the player's choice.
        if (isTipsShowing)
        {
            return;
        }
        // Only the first attempt of a reconnect run schedules the timeout check and shows the
        // waiting indicator; the one-second retries from OnReconnected reuse them.
        if (!isReconnecting)
        {
            Invoke("CheckReloginTimeOut", PROTO_TIME_OUT); // 由于Connect、Login协议是在不同线程里发送和接收的，所以Login超时锁判定不能和Connect混合
            LoadingManager.Instance.Show(LoadingType.Waiting, LoadingPos.General);
        }
        isReconnecting = true;
        Connect();
    }

    void CheckReloginTimeOut()
    {
        Logger.Log(string.Format("NetworkLogic.CheckReloginTimeOut connect = {0}", isConnected));
        if (isConnected)
        {
            return;
        }
        // Abandons the pending connect and drops queued protocols before asking the player to
        // retry or return to login.
        networkCtrl.EndConnect();
        isTipsShowing = true;
        isReconnecting = false;
        GameConstDB constDb = GameConstDB.Instance;
        TipsManager.ShowTopmostTips(
            TopmostTipsType.Confirm,
            constDb.GetConstByKey("ConnectError"),
            () =>
            {
                isTipsShowing = false;
                Reconnect();
            },
            () =>
            {
                isTipsShowing = false;
                Back2Login();
            });
    }

    void OnReconnected()
    {
        // Reached from OnNetworkConnected while reconnecting.
        if (isConnected)
        {
            isReconnecting = false;
            ReLogin();
        }
        else
        {
            Invoke("Reconnect", 1f);
        }
    }

    void ReLogin()
    {
        Logger.Log("NetworkLogic.ReLogin");
        // With no stored ReloginReq there is nothing to resend, so the player goes back to login.
        if (!GlobalFunc.CheckField("NetworkLogic.ReLogin", ReloginReq))
        {
            Back2Login();
            return;
        }
        // Queued with needRsp so the waiting indicator stays up until OnRelogin force-hides it.
        SendProto(ReloginReq, true);
    }

    private void OnApplicationQuit()
    {
        if (networkCtrl != null)
        {
            networkCtrl.Disconnect();
        }
    }

}
