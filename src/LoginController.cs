/*
 * Runs the login scene. A player can sign in with a typed account and password, register an
 * account through a form or with one tap, or log in through a platform SDK whose callback returns
 * a string of fields. Every login path ends in SendLoginReq, which records a relogin request,
 * connects and sends a UserLoginReq. The reply reaches OnUserLogin through the handler added in
 * InitSync. The shared loginEnable flag is cleared before each login request and set again by
 * InitLogin, OnLoginError and RenableLogin, so a second request is not sent while one is pending.
 * After a successful login the typed credentials can be written, encrypted, to a local settings
 * file, which ShowOldLoginView reads back into the inputs.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using Protocols;
using static Protocols.Error;



public class LoginController : UiLogicBase
{


    #region Serialize Property
    /// <summary>
    /// Awake hides oldLoginUi and m_LoginUI, and ShowOldLoginView shows both. ShowRegisterView and
    /// BackToLoginView swap m_LoginUI and m_RegisterUI.
    /// </summary>
    [SerializeField]
    GameObject oldLoginUi;
    [SerializeField]
    GameObject m_LoginUI;
    [SerializeField]
    private UIInput m_Account;
    [SerializeField]
    private UIInput m_Password;

    
    [SerializeField]
    private GameObject m_RegisterUI;
    [SerializeField]
    private UILabel m_RegAccount;
    /// <summary>
    /// m_RegAccount is a UILabel, so the registration account is read from its text rather than an
    /// input value. OnConfirmRegisterBtnClick checks it only for emptiness.
    /// </summary>
    [SerializeField]
    private UIInput m_RegPwd;
    [SerializeField]
    private UIInput m_RegPwdConfirm;

    /// <summary>
    /// Awake and OnLoginError show this panel only when the property below returns true, which it
    /// never does. One platform callback also hides it just before sending its request.
    /// </summary>
    [SerializeField]
    private GameObject TencentLoginUi;
    [SerializeField]
    GameObject startBtn;
    /// <summary>
    /// Optional: OnClickStart hides it only when it is assigned.
    /// </summary>
    public GameObject UserAgmBtn;

    /// <summary>
    /// Its checked state decides whether SaveAccount writes the credentials or blanks them.
    /// InitAccount sets it from the saved flag, and a one-tap registration ticks it.
    /// </summary>
    public UIToggle Record;
    /// <summary>
    /// Holds the first line of the account file as last read. Only the exact string "1" counts as
    /// remember-me, and the value stays null when no file path is returned.
    /// </summary>
    string strRecord;

    /// <summary>
    /// Gate for sending a login request: each path clears it just before sending. It starts false,
    /// so logins are ignored until InitSync has run InitLogin.
    /// </summary>
    bool loginEnable = false;
    /// <summary>
    /// Tells OnCreateAccount whether the pending create-account reply came from the one-tap path,
    /// which fills the login inputs, or from the form.
    /// </summary>
    bool isFastRegister = false;


    /// <summary>
    /// Set from the typed inputs in OnLoginBtnClick or from the account file in InitAccount.
    /// SaveAccount writes only when both are non-empty, and no platform callback sets them.
    /// </summary>
    private string m_strUserName = string.Empty;
    private string m_strPwd = string.Empty;
    private string puid = string.Empty;
    private string token = string.Empty;
    /// <summary>
    /// Keeps the generated password until OnCreateAccount copies it into the password input.
    /// </summary>
    private string m_strFastRegPwd = string.Empty;

    /// <summary>
    /// The account file is both read and written through here; callers differ only in the use type
    /// passed to GameFileUtil.
    /// </summary>
    public static string GetAccountFilePath(GameFileUseType useType)
    {
        return GameFileUtil.GetFilePath(GameFileType.Config, "AccountSetting", useType);
    }

    public void OnUserAgreementClick()
    {
        UserAgreement.Show(null);
    }

    /// <summary>
    /// Always false, so Awake and OnLoginError always show startBtn and hide the alternate login
    /// panel.
    /// </summary>
    bool isShowTencentUi
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Hides all three login panels, so nothing appears until the player presses start. It also
    /// registers SendPushChannelid to receive the push channel id requested after a successful
    /// login.
    /// </summary>
    void Awake()
    {
        oldLoginUi.SetActive(false);

        m_LoginUI.SetActive(false);

        m_RegisterUI.SetActive(false);

        startBtn.SetActive(!isShowTencentUi);

        TencentLoginUi.SetActive(isShowTencentUi);

        PCommonLogic.RegisterGetChannelID(SendPushChannelid);
    }
    #endregion Serialize Property

    #region Override Property
    protected override GameScene CurLogicScene { get { return GameScene.ThirdLogin; } }
    #endregion Override Property

    #region Override Function
    /// <summary>
    /// Waits 0.2 seconds before enabling NetworkLogic.
    /// </summary>
    public override IEnumerator InitAsync(object[] args)
    {
        yield return new WaitForSeconds(0.2f);
        NetworkLogic.Enabled = true;
    }

    /// <summary>
    /// Registers the three response handlers before InitLogin opens the gate, so a reply to any
    /// request sent afterwards has a handler.
    /// </summary>
    public override void InitSync(object[] args)
    {
        AddNetworkHandler(ProtoID.CMD_LOGIN_USERLOGIN_RSP, OnUserLogin);
        AddNetworkHandler(ProtoID.CMD_LOGIN_CREATE_ROLE_RSP, OnCreateRole);
        AddNetworkHandler(ProtoID.CMD_LOGIN_CREATE_ACCOUNT_RSP, OnCreateAccount);
        InitLogin();
    }


    #endregion Override Function


    #region Self Function
    /// <summary>
    /// Opens the login gate, hides the waiting indicator and loads the player configuration.
    /// </summary>
    void InitLogin()
    {
        loginEnable = true;
        LoadingManager.Instance.Hide(LoadingType.Waiting, true);
        GameMainConfig.Instance.InitPlayerConfig();
    }

    /// <summary>
    /// Loads saved credentials into the inputs before showing the login form, so a remembered
    /// account appears already filled in.
    /// </summary>
    void ShowOldLoginView()
    {
        oldLoginUi.SetActive(true);
        InitAccount();
        m_LoginUI.SetActive(true);
    }

    /// <summary>
    /// Reports a failed login. The "loginFailled" constant is used as a format string. Its {0}
    /// receives a localized reason for the three known errors, or the ErrorID name for any other
    /// error. The method then reopens the gate, restores the start button and disconnects, so the
    /// next SendLoginReq connects again.
    /// </summary>
    void OnLoginError(ErrorID error)
    {
        loginEnable = true;
        
        string errorStr = GameConstDB.Instance.GetConstByKey("loginFailled");
        if (error == ErrorID.Error_Password_Check_Failed)
        {
            errorStr = string.Format(errorStr, GameConstDB.Instance.GetConstByKey("loginPasswordError"));
            TipsManager.Instance.ShowTips(TipsType.Sure, errorStr, null, null, true);
        }
        else if (error == ErrorID.Error_Cannot_Find_Account)
        {
            errorStr = string.Format(errorStr, GameConstDB.Instance.GetConstByKey("CannotFindAccount"));
            TipsManager.Instance.ShowTips(TipsType.Sure, errorStr, null, null, true);
        }
        else if (error == ErrorID.Error_Account_Disable)
        {
            errorStr = string.Format(errorStr, GameConstDB.Instance.GetConstByKey("AccountEnabled"));
            TipsManager.Instance.ShowTips(TipsType.Sure, errorStr, null, null, true);
        }
        else
        {
            errorStr = string.Format(errorStr, error.ToString());
            TipsManager.Instance.ShowTips(TipsType.Sure, errorStr, null, null, true);
        }

        startBtn.SetActive(!isShowTencentUi);

        TencentLoginUi.SetActive(isShowTencentUi);

        NetworkController.Instance.Disconnect();
    }

    /// <summary>
    /// Uses the same format-string scheme as OnLoginError, for registration and role-creation
    /// failures. It leaves loginEnable and the connection untouched.
    /// </summary>
    void OnRegisterError(ErrorID error)
    {
        string errorStr = GameConstDB.Instance.GetConstByKey("loginFailled");
        if (error == ErrorID.Error_Create_Duplicated_Account)
        {
            errorStr = string.Format(errorStr, GameConstDB.Instance.GetConstByKey("AccountRegisterDouble"));
            TipsManager.Instance.ShowTips(TipsType.Sure, errorStr, null, null, true);
        }
        else
        {
            errorStr = string.Format(errorStr, error.ToString());
            TipsManager.Instance.ShowTips(TipsType.Sure, errorStr, null, null, true);
        }
    }

    /// <summary>
    /// Passed as the timeout callback in SendLoginReq. It undoes the closed gate and the waiting
    /// indicator through RenableLogin, then disconnects and tells the player.
    /// </summary>
    public void ShowTimeOutTips()
    {
        RenableLogin();
        //如果服务器还是连接的情况下，需要断开连接
        NetworkController.Instance.Disconnect();
        TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("TimeOut"), null, null, true);
    }

    /// <summary>
    /// Reopens the login gate after forcing the waiting indicator off; ShowTimeOutTips relies on
    /// this.
    /// </summary>
    public void RenableLogin()
    {
        LoadingManager.Instance.ForceHide(LoadingType.Waiting);
        loginEnable = true;
    }

    /// <summary>
    /// Asks the platform layer to run the method named after the clicked object. On platform 0 it
    /// falls back to the local account form. Otherwise it registers the logout handler and starts
    /// an SDK login, whose result goes to the callback that parses open id, key, address and login
    /// type.
    /// </summary>
    public void OnClickTencent(Transform selectTrans)
    {
        Logger.Log(string.Format("CallTencent Third {0} ", selectTrans));
        PCommonLogic.CallPlatformMethod(selectTrans.name, new string[] { });

        if (ServerConfig.Platform == 0)
        {
            ShowOldLoginView();
        }
        else
        {
            PCommonLogic.RegisterMessageCallback(GameMainController.Instance.OnMessageLogout);
            PCommonLogic.SendLoginMessage(OnMessageTencent);
        }
    }

    /// <summary>
    /// Handles the start button. On platform 0 it hides the button and opens the local account
    /// form. On any other platform it registers the logout handler and starts an SDK login answered
    /// by OnMessageINDONESIA.
    /// </summary>
    public void OnClickStart()
    {
        BackgroundManager.ShowAntiAdditionTips(false);
        if (UserAgmBtn != null)
        {
            UserAgmBtn.SetActive(false);
        }
       OtomePlatformLogic.SubmitUmengEvent("djstart");
        Logger.Log("Current Platform ID is " + ServerConfig.Platform);

        if (ServerConfig.Platform == 0)
        {
            startBtn.SetActive(false);
            ShowOldLoginView();
        }
        else
        {
            PCommonLogic.RegisterMessageCallback(GameMainController.Instance.OnMessageLogout);
            PCommonLogic.SendLoginMessage(OnMessageINDONESIA);
        }
    }

    /// <summary>
    /// One-tap registration. The account name is the whole number of seconds elapsed since the Unix
    /// epoch, measured by local time and truncated by the int cast, so a span of 1234567890.9
    /// seconds gives account "1234567890". The generated password is kept for OnCreateAccount.
    /// Unlike SendLoginReq, no response id or timeout callback is passed.
    /// </summary>
    public void OnClickFastRegisterBtn()
    {
        TimeSpan span = DateTime.Now - new DateTime(1970, 1, 1);
        m_strFastRegPwd = GenerateFastRegisterPassword();
        CreateAccountReq req = new CreateAccountReq
        {
            account = ((int)span.TotalSeconds).ToString(),
            password = m_strFastRegPwd,
        };

        NetworkLogic.Connect();
        NetworkLogic.SendProto(req);
        isFastRegister = true;
    }

    /// <summary>
    /// Builds a 12-character password from a cryptographic random source. Each random byte picks a
    /// character from the 62-symbol alphabet by remainder: byte 200 gives 200 % 62 = 14, the letter
    /// O, and byte 61 gives the digit 9.
    /// </summary>
    private static string GenerateFastRegisterPassword()
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        byte[] bytes = new byte[12];
        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        char[] result = new char[bytes.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            result[i] = chars[bytes[i] % chars.Length];
        }
        return new string(result);
    }

    /// <summary>
    /// Clears the one-tap flag, so the reply to the form submission takes the ordinary success path
    /// in OnCreateAccount.
    /// </summary>
    public void OnRegisterBtnClick()
    {
        isFastRegister = false;
        ShowRegisterView();
    }

    /// <summary>
    /// Ignored while a login is pending. Empty fields only show a tip and leave the gate open.
    /// Otherwise the gate closes and the typed values are kept in fields, so SaveAccount can write
    /// them after a successful reply.
    /// </summary>
    public void OnLoginBtnClick()
    {
        if (loginEnable == false)
        {
            return;
        }
        if (string.IsNullOrEmpty(m_Account.value) || string.IsNullOrEmpty(m_Password.value))
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("PlayerCountIsNull"), null, null, true);
            return;
        }
        loginEnable = false;

        m_strUserName = m_Account.value;
        m_strPwd = m_Password.value;

        UserLoginReq req = new UserLoginReq
        {
            account = m_strUserName,
            password = m_strPwd,
        };

        SendLoginReq(req);
    }

    /// <summary>
    /// Common end of every login path. The request goes to CreateReloginReq before connecting, and
    /// OnUserLogin later overwrites NetworkLogic.ReloginReq.account with the account the server
    /// returns. The send names the expected response id and ShowTimeOutTips as the timeout
    /// callback.
    /// </summary>
    void SendLoginReq(UserLoginReq req)
    {
        NetworkLogic.CreateReloginReq(req);
        NetworkLogic.Connect();
        NetworkLogic.SendProto(req, ProtoID.CMD_LOGIN_USERLOGIN_RSP, ShowTimeOutTips);
    }

    //迪拉拉SDK
    void OnMessageDDL(string strParam)
    {
        // Most callbacks below follow one pattern: submit an event, ignore an empty string, split
        // the fields on &@& (which contains no regex metacharacters and so splits literally), log
        // some fields, and only then check the gate. Fields are therefore parsed even when the
        // result is discarded. Here "s1&@&alice&@&42" yields token s1, account alice and puid 42,
        // sent with platform type 2.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");

        Logger.Log("In Func OnMessageDDL");

        if (string.IsNullOrEmpty(strParam))
            return;

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string session_id = strParamParts[0];
        string user_name = strParamParts[1];
        string puid = strParamParts[2];
        Logger.Log("--[username]------>" + user_name + "--[puid]------>" + puid);
        if (loginEnable == false)
        {
            return;
        }
        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 2,
            account = user_name,
            puid = puid,
            token = session_id,
        };

        SendLoginReq(req);
    }

    /// <summary>
    /// Same as the previous callback, except that a fourth field, the login type, is read and only
    /// logged. The request still uses platform type 2.
    /// </summary>
    void OnMessageIOSDDL(string strParam)
    {
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageDDL");
        if (string.IsNullOrEmpty(strParam))
            return;

        //strParam:session_id&@&user_name&@&puid&@&loginType
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string session_id = strParamParts[0];
        string user_name = strParamParts[1];
        string puid = strParamParts[2];
        string loginType = strParamParts[3];
        Debug.Log("--[username]------>" + user_name + "--[puid]------>" + puid + "--[loginType]------>" + loginType);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 2,
            account = user_name,
            puid = puid,
            token = session_id,
        };

        SendLoginReq(req);
    }

    //OPPO
    void OnMessageOPPO(string strParam)
    {
        // The third field is a JSON object decoded with MiniJSON. Its "token" entry is stored in
        // the token field before the gate check and sent as the token with platform type 4.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");

        Logger.Log("In Func OnMessageOPPO");
        if (string.IsNullOrEmpty(strParam))
            return;

        //strParam:user_name&@&yourOid&@&Oppo_AuthorizationCode

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string user_name = strParamParts[0];
        string puid = strParamParts[1];
        string Data = strParamParts[2];
        Hashtable jsonAuthCode = null;
        jsonAuthCode = MiniJSON.jsonDecode(Data) as Hashtable;
        token = jsonAuthCode["token"].ToString();
        Logger.Log("--[username]------>" + user_name + "--[sessionId]------>" + puid);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 4,
            account = user_name,
            puid = puid,
            token = token,
        };

        SendLoginReq(req);
    }

    //XIAOMI
    void OnMessageMIUI(string strParam)
    {
        // Field 0 becomes the token, and field 1 is used as both account and puid, with platform
        // type 5. A third field is not read.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");

        Logger.Log("In Func OnMessageMIUI");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        //strParam:onAwardplatform&@&userInfo&@&session
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string onAwardplatform = strParamParts[0];
        string user_name = strParamParts[1];
        string puid = strParamParts[1];
        token = onAwardplatform;
        Logger.Log("--[username]------>" + user_name + "--[puid]------>" + puid);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 5,
            account = user_name,
            puid = puid,
            token = onAwardplatform,
        };

        SendLoginReq(req);
    }

    //VIVO
    void OnMessageVivo(string strParam)
    {
        // Four fields: name, puid, token and mobile. The token field is overwritten before the
        // gate check, and the mobile number is only logged. Platform type 6.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");

        Logger.Log("In Func OnMessageVivo");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string name = strParamParts[0];
        string puid = strParamParts[1];
        token = strParamParts[2];
        string mobile = strParamParts[3];
        Logger.Log("--[name]------>" + name + "--[ssoid]------>" + puid + "--[mobile]------>" + mobile);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 6,
            account = name,
            puid = puid,
            token = token,
        };

        SendLoginReq(req);
    }

    //百度
    void OnMessageBaiDu(string strParam)
    {
        // Field 1 is the token and field 0 serves as both account and puid, with platform type 7.
        // Here the token field is written only after the gate passes.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");

        Logger.Log("In Func OnMessageBaiDu");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        //strParam:displayName&@&accessToken&@&uid
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string session_id = strParamParts[1];
        string user_name = strParamParts[0];
        string puid = strParamParts[0];
        Logger.Log("--[username]------>" + user_name + "--[puid]------>" + puid);
        if (loginEnable == false)
        {
            return;
        }

        token = session_id;
        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 7,
            account = user_name,
            puid = puid,
            token = session_id,
        };

        SendLoginReq(req);
    }

    /// <summary>
    /// Only field 0 is used, as the token, with platform type 9 and no account or puid.
    /// </summary>
    void OnMessageQh360(string strParam)
    {
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageQh360");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string session_id = strParamParts[0];

        token = session_id;
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 9,
            token = session_id,
        };

        SendLoginReq(req);
    }

    /// <summary>
    /// Same as the previous callback, but with platform type 8.
    /// </summary>
    void OnMessageUCWeb(string strParam)
    {
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageUCWeb");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string session_id = strParamParts[0];

        token = session_id;
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 8,
            token = session_id,
        };

        SendLoginReq(req);
    }

    /// <summary>
    /// Fields are token, name, puid and mobile, sent with platform type 12. The mobile number is
    /// only logged.
    /// </summary>
    void OnMessageHuaWei(string strParam)
    {
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageHuaWei");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        //strParam:sessionID&@&nickName&@&uid&@&mobile
        string[] strParamParts = Regex.Split(strParam, "&@&");
        token = strParamParts[0];
        string name = strParamParts[1];
        string puid = strParamParts[2];
        string mobile = strParamParts[3];
        Logger.Log("--[name]------>" + name + "--[userid]------>" + puid + "--[mobile]------>" + mobile);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 12,
            account = name,
            puid = puid,
            token = token,
        };

        SendLoginReq(req);
    }

    //当乐
    void OnMessageDownjoy(string strParam)
    {
        // Splits on a single ampersand rather than &@&, so any field containing & shifts the ones
        // after it. Fields are user id, token, name and mobile, with platform type 13.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageDownjoy");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        //strParam:platformUid&sessionId&userName&userMobile
        string[] strParamParts = Regex.Split(strParam, "&");
        string userID = strParamParts[0];
        token = strParamParts[1];
        string name = strParamParts[2];
        string mobile = strParamParts[3];
        Logger.Log("--[name]------>" + name + "--[userid]------>" + userID + "--[mobile]------>" + mobile);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 13,
            account = name,
            puid = userID,
            token = token,
        };

        SendLoginReq(req);
    }

    /// <summary>
    /// Fields are name, user id, token and mobile, sent with platform type 14.
    /// </summary>
    void OnMessageAmigo(string strParam)
    {
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageAmigo");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        //platform_account&@&account&@&sessionid&@&userPhone
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string name = strParamParts[0];
        string userID = strParamParts[1];
        token = strParamParts[2];
        string mobile = strParamParts[3];
        Logger.Log("--[name]------>" + name + "--[userid]------>" + userID + "--[mobile]------>" + mobile);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 14,
            account = name,
            puid = userID,
            token = token,
        };

        SendLoginReq(req);
    }

    //腾讯
    void OnMessageTencent(string strParam)
    {
        // Fields are open id, key, address and login type. The open id is sent as both account and
        // puid.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageTencent");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        //openID&@&openKey&@&ip&@&LoginType
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string userID = strParamParts[0];
        // This local variable hides the token field, so this callback leaves the field unchanged.
        string token = strParamParts[1];
        string ipaddr = strParamParts[2];
        string qqorWX = strParamParts[3];
        Logger.Log("--[logintype]------>" + qqorWX + "--[userid]------>" + userID + "--[ipaddress]------>" + ipaddr);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;

        // Platform type defaults to 10. The literal in the else branch selects 11, and any
        // unrecognised login type keeps 10.
        ushort nPlatformType = 10;
        if (qqorWX == "QQ")
        {
            nPlatformType = 10;
        }
        else if (qqorWX == "WEIXIN")
        {
            nPlatformType = 11;
        }


        UserLoginReq req = new UserLoginReq
        {
            platformType = nPlatformType,
            account = userID,
            puid = userID,
            token = token,
        };
        // Hides the alternate panel before sending. If the login fails, OnLoginError sets its
        // visibility again.
        TencentLoginUi.SetActive(false);
        SendLoginReq(req);
    }

    //联想
    void OnMessageLenovo(string strParam)
    {
        // Field 0 is the token, and field 1 is a phone number that is only logged. The token field
        // is assigned through this because the local variable hides it. Platform type 15, with no
        // account or puid.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageLenovo");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string token = strParamParts[0];
        string phoneNumber = strParamParts[1];
        Logger.Log("--[phoneNumber]------>" + phoneNumber);
        if (loginEnable == false)
        {
            return;
        }
        this.token = token;
        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 15,
            token = token,
        };

        SendLoginReq(req);
    }

    /// <summary>
    /// Fields are puid, token and phone number, with platform type 23.
    /// </summary>
    void OnMessagePenyouwan(string strParam)
    {
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessagePenyouwan");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string puid = strParamParts[0];
        string token = strParamParts[1];
        string phoneNumber = strParamParts[2];
        Logger.Log("--[puid]------>" + puid + "--[phoneNumber]------>" + phoneNumber);
        if (loginEnable == false)
        {
            return;
        }
        this.token = token;

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 23,
            token = token,
            puid = puid
        };
        SendLoginReq(req);
    }

    //乐视
    void OnMessageLeshi(string strParam)
    {
        // Stores the raw string in GameMainController.Instance.LeshiLoginInfo before the gate
        // check and clears it once a request is actually sent. A callback that arrives while a
        // login is pending therefore leaves the string stored there. Platform type 24.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageLeshi");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        if (null != GameMainController.Instance)
        {
            GameMainController.Instance.LeshiLoginInfo = strParam;
        }

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string puid = strParamParts[0];
        string token = strParamParts[1];
        string phoneNumber = strParamParts[2];
        Logger.Log("--[puid]------>" + puid + "--[phoneNumber]------>" + phoneNumber);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        if (null != GameMainController.Instance)
        {
            GameMainController.Instance.LeshiLoginInfo = null;
        }
        UserLoginReq req = new UserLoginReq
        {
            platformType = 24,
            token = token,
            puid = puid
        };
        SendLoginReq(req);
    }

    //果盘
    void OnMessageGuoPan(string strParam)
    {
        // Also stores the raw string in LeshiLoginInfo, but this callback does not clear it after
        // sending. Fields are puid and token, with platform type 25.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageGuoPan");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        if (null != GameMainController.Instance)
        {
            GameMainController.Instance.LeshiLoginInfo = strParam;
        }

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string puid = strParamParts[0];
        string token = strParamParts[1];
        Logger.Log("--[puid]------>" + puid);
        if (loginEnable == false)
        {
            return;
        }

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 25,
            token = token,
            puid = puid
        };
        SendLoginReq(req);
    }
    /// <summary>
    /// Callback used by OnClickStart. Fields are puid, user name and access token, sent with
    /// platform type 503. Unlike most callbacks, it submits no event.
    /// </summary>
    void OnMessageINDONESIA(string strParam)
    {
        Logger.Log("In Func OnMessageINDONESIA");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>平台传过来的值为空！");
            return;
        }
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string puid = strParamParts[0];
        string user_name = strParamParts[1];
        string accessToken = strParamParts[2];
        token = accessToken;
        Logger.Log("--[userId]------>" + puid + "--[userName]------>" + user_name);
        if (loginEnable == false)
        {
            return;
        }
        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 503,
            account = user_name,
            puid = puid,
            token = accessToken,
        };
        SendLoginReq(req);
    }

    /// <summary>
    /// Fields are uid, nickname, session id and extra parameters. The uid is sent as both account
    /// and puid and the session id as the token, with platform type 17.
    /// </summary>
    void OnMessageAnZhi(string strParam)
    {
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");

        Logger.Log("In Func OnMessageAnZhi");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        //uid, nikeName, sessionId, 服务端所需的post请求参数
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string uid = strParamParts[0];

        string nikeName = strParamParts[1];
        string sessionId = strParamParts[2];
        string params_1 = strParamParts[3];

        Logger.Log("--[uid]------>" + uid + "--[nikeName]------>" + nikeName);
        if (loginEnable == false)
        {
            return;
        }

        this.token = sessionId;
        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = 17,
            account = uid,
            puid = uid,
            token = sessionId,
        };

        SendLoginReq(req);
    }

    // PTKuPai = 18, //酷派
    void OnMessageKuPai(string strParam)
    {
        // From here on, platform types come from the PlatformType enum cast to ushort rather than
        // from literals. Fields are an auth code, sent as the token, and puid.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");

        Logger.Log("In Func OnMessageCoolPad");

        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string authcode = strParamParts[0];
        string puid = strParamParts[1];

        Logger.Log("--[puid]------>" + puid);

        if (loginEnable == false)
        {
            return;
        }

        this.token = authcode;

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = (ushort)PlatformType.PTKuPai,
            token = authcode,
            puid = puid
        };

        SendLoginReq(req);
    }

    //PTYingYongHui = 19, //应用汇
    void OnMessageYingYongHui(string strParam)
    {
        // Fields are puid, password and ticket. This is the only callback that sends a password,
        // alongside the ticket as the token.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageYingYongHui");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }

        string[] strParamParts = Regex.Split(strParam, "&@&");
        string puid = strParamParts[0];
        string password = strParamParts[1];
        string ticket = strParamParts[2];

        if (loginEnable == false)
        {
            return;
        }

        this.token = ticket;

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = (ushort)PlatformType.PTYingYongHui,
            token = ticket,
            puid = puid,
            password = password
        };

        SendLoginReq(req);
    }

    //PT4399 = 20, //4399
    void OnMessage4399(string strParam)
    {
        // Fields are ticket then puid, and the ticket is the token.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessage4399");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }
        string[] strParamParts = Regex.Split(strParam, "&@&");
        string ticket = strParamParts[0];
        string puid = strParamParts[1];

        if (loginEnable == false)
        {
            return;
        }

        this.token = ticket;

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = (ushort)PlatformType.PT4399,
            token = ticket,
            puid = puid,
        };

        SendLoginReq(req);
    }
    //PTWDJ = 22
    void OnMessageWDJ(string strParam)
    {
        // Unlike the other callbacks, this one requires at least three fields and otherwise logs
        // the count and stops. Fields are token, account and puid.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageWDJ");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }
        string[] strParamParts = Regex.Split(strParam, "&@&");
        if (strParamParts.Length < 3)
        {
            Logger.Log("------>messageStr legth is  {0}！", strParamParts.Length);
            return;
        }

        if (loginEnable == false)
        {
            return;
        }

        this.token = strParamParts[0];

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = (ushort)PlatformType.PTWDJ,
            token = strParamParts[0],
            account = strParamParts[1],
            puid = strParamParts[2],
        };

        SendLoginReq(req);
    }
    //PTSy37 = 21
    void OnMessageSy37(string strParam)
    {
        // Same field layout and length check as the previous callback, with the PTSy37 platform
        // type.
        OtomePlatformLogic.SubmitUmengEvent("dsfdlcg");
        Logger.Log("In Func OnMessageWDJ");
        if (string.IsNullOrEmpty(strParam))
        {
            Logger.Log("------>thrid input info is null ！");
            return;
        }
        string[] strParamParts = Regex.Split(strParam, "&@&");
        if (strParamParts.Length < 3)
        {
            Logger.Log("------>messageStr legth is  {0}！", strParamParts.Length);
            return;
        }

        if (loginEnable == false)
        {
            return;
        }

        this.token = strParamParts[0];

        loginEnable = false;
        UserLoginReq req = new UserLoginReq
        {
            platformType = (ushort)PlatformType.PTSy37,
            token = strParamParts[0],
            account = strParamParts[1],
            puid = strParamParts[2],
        };

        SendLoginReq(req);
    }

    #region 注册账户
    /// <summary>
    /// Validates the form in order: all three fields filled, the two passwords equal, then a
    /// password made only of ASCII letters and digits, so "abc_123" is rejected at the underscore.
    /// The request carries platform type 0 and no response id or timeout. isFastRegister keeps the
    /// value OnRegisterBtnClick set.
    /// </summary>
    public void OnConfirmRegisterBtnClick()
    {
        if (string.IsNullOrEmpty(m_RegAccount.text) || string.IsNullOrEmpty(m_RegPwd.value) || string.IsNullOrEmpty(m_RegPwdConfirm.value))
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("PleaseInputCount"), null, null, true);
            return;
        }
        if (m_RegPwd.value.Equals(m_RegPwdConfirm.value) == false)
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("AccountInputWrong"), null, null, true);
            return;
        }
        if (Regex.IsMatch(m_RegPwd.value, @"^[A-Za-z0-9]+$") == false)
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("AccountFormatWrong"), null, null, true);
            return;
        }

        //构造并发送协议
        CreateAccountReq req = new CreateAccountReq
        {
            account = m_RegAccount.text,
            password = m_RegPwd.value,
            platformType = 0,
        };

        NetworkLogic.Connect();
        NetworkLogic.SendProto(req);
    }

    /// <summary>
    /// Closes registration without copying the account into the login form.
    /// </summary>
    public void OnRegCloseBtnClick()
    {
        BackToLoginView(false);
    }


    #endregion

    /// <summary>
    /// On failure it hands off to OnLoginError. On success it records the server's account in the
    /// relogin request, saves the credentials, and asks for the push channel id. It then copies
    /// role and zone data into UserInfo and enters the game. The loginEnable gate stays closed on
    /// this path.
    /// </summary>
    void OnUserLogin(Protocol proto)
    {
        UserLoginRsp rsp = (UserLoginRsp)proto.GetBody();
        if (rsp.errorCode != ErrorID.SUCCESS)
        {
            OnLoginError(rsp.errorCode);
        }
        else
        {
            NetworkLogic.ReloginReq.account = rsp.account;

            GameMainController.RoleName = (rsp.roleName);
            #region 保存上次登陆的账户密码信息
            SaveAccount();
            #endregion

            PCommonLogic.GetPushChannelid();

            #region Set PlayerInfo
            // Save PlayerInfo
            GameMainController.Instance.UserInfo.AccountID = rsp.roleID.ToString();
            // AccountID and RoleId both receive the role id.
            GameMainController.Instance.UserInfo.RoleId = rsp.roleID.ToString();
            GameMainController.Instance.UserInfo.RoleName = rsp.roleName;
            GameMainController.Instance.UserInfo.ServerID = rsp.zoneId.ToString();
            // firstLogin is stored as the string "1" or "0".
            if (rsp.firstLogin)
                GameMainController.Instance.UserInfo.IsFirstCreatRole = "1";
            else
                GameMainController.Instance.UserInfo.IsFirstCreatRole = "0";
            GameMainController.Instance.UserInfo.PaymentString = GetThirdPaymentStringInfo(rsp);
            GameMainConfig.Instance.UpdatePlayerConfig();
            #endregion

            PCommonLogic.SendEnterWorldMessage();
            BuglyAgent.SetUserId(rsp.roleID.ToString());
            GameMainController.Instance.EnterGame();
            Logger.Log(string.Format("[PlayerInfo] Name : {0} -- RoleId : {1} -- PlatformType : {2} -- Account : {3}",
                rsp.roleName, rsp.roleID, rsp.platformType, rsp.account));
        }
    }

    //暂时以字符串+连接
    string GetThirdPaymentStringInfo(UserLoginRsp loginRsp)
    {
        // Joins role id and zone id with an underscore, so role 1024 in zone 3 gives "1024_3".
        string sPlay = string.Empty;
        sPlay = loginRsp.roleID + "_" + loginRsp.zoneId;

        return sPlay;
    }

    /// <summary>
    /// Receiver registered in Awake. It forwards the channel id string to the server without
    /// waiting for a reply.
    /// </summary>
    private void SendPushChannelid(string strParam)
    {
        //发送到login服务器
        Protocols.SavePlayerChannelIdReq sendPP = new Protocols.SavePlayerChannelIdReq();
        sendPP.ChannelId = strParam;

        NetworkLogic.SendProto(sendPP);
    }

    /// <summary>
    /// Only failures are acted on, and they share the registration error tip.
    /// </summary>
    void OnCreateRole(Protocol proto)
    {
        Logger.Log("CMD_LOGIN_CREATE_ROLE_RSP");
        CreateRoleRsp rsp = (CreateRoleRsp)proto.GetBody();
        if (rsp.errorCode != ErrorID.SUCCESS)
        {
            OnRegisterError(rsp.errorCode);
        }
    }

    /// <summary>
    /// Failures show the registration error tip. A one-tap success fills the login inputs with the
    /// returned account and the generated password and ticks Record, so a later successful login
    /// saves them. A form success shows a tip whose confirm returns to the login form with the
    /// account filled in.
    /// </summary>
    void OnCreateAccount(Protocol proto)
    {
        CreateAccountRsp rsp = (CreateAccountRsp)proto.GetBody();
        if (rsp.errorCode != ErrorID.SUCCESS)
        {
            OnRegisterError(rsp.errorCode);
        }
        else if (isFastRegister)
        {
            // The account is read from rsp.req rather than from a field, because the one-tap
            // account name was never stored locally.
            m_Account.value = rsp.req.account;
            m_Password.value = m_strFastRegPwd;
            Record.value = true;
            string succeed = string.Format(GameConstDB.Instance.GetConstByKey("RegistFirstSuccess"), rsp.req.account);
            TipsManager.Instance.ShowTips(TipsType.Sure, succeed, null, null, true);
        }
        else
        {
            string succeed = string.Format(GameConstDB.Instance.GetConstByKey("RegistSuccess"), rsp.req.account);
            TipsManager.Instance.ShowTips(TipsType.Sure, succeed, delegate { BackToLoginView(true); });
        }
    }


    /// <summary>
    /// Clears the form so nothing from an earlier attempt is resubmitted, then swaps it in for the
    /// login form.
    /// </summary>
    void ShowRegisterView()
    {
        m_RegAccount.text = string.Empty;
        m_RegPwd.value = string.Empty;
        m_RegPwdConfirm.value = string.Empty;
        //显示注册界面
        m_RegisterUI.SetActive(true);
        m_LoginUI.SetActive(false);
    }

    /// <summary>
    /// On success the registered account is copied into the login input and the password cleared,
    /// so the player must type the password.
    /// </summary>
    void BackToLoginView(bool regSuccess)
    {
        if (regSuccess)
        {
            m_Account.value = m_RegAccount.text;
            m_Password.value = string.Empty;
        }
        m_LoginUI.SetActive(true);
        m_RegisterUI.SetActive(false);
    }

    #region Account
    /// <summary>
    /// Reads the account file: line one is the remember flag, followed by the encrypted user name
    /// and password. Flag "1" with both lines present loads them. Flag "1" with a missing line
    /// keeps whatever the fields already hold, and any other flag clears them. The inputs and
    /// Record are then set from the fields.
    /// </summary>
    void InitAccount()
    {
        string strFilePath = GetAccountFilePath(GameFileUseType.NoLogRead);

        if (!string.IsNullOrEmpty(strFilePath))
        {
            using (StreamReader sr = new StreamReader(strFilePath))
            {
                strRecord = sr.ReadLine();
                if ("1" == strRecord)
                {
                    string username = sr.ReadLine();
                    string password = sr.ReadLine();

                    if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                    {
                        this.m_strUserName = StringEncrypt.Decrypt(username);
                        this.m_strPwd = StringEncrypt.Decrypt(password);
                    }
                }
                else
                {
                    this.m_strUserName = string.Empty;
                    this.m_strPwd = string.Empty;
                }
                sr.Close();
            }
        }

        m_Account.value = this.m_strUserName;
        m_Password.value = this.m_strPwd;
        Record.value = "1" == strRecord;
    }
    /// <summary>
    /// Runs after a successful login and rewrites the file on every call. With Record ticked it
    /// writes flag "1" and the encrypted pair; otherwise it writes flag "0" and two empty lines,
    /// which InitAccount reads as nothing saved. If either field is empty, because neither a typed
    /// login nor a remembered file has filled them, nothing is written and
    /// GameMainController.Instance.Account is not updated.
    /// </summary>
    void SaveAccount()
    {
        if (!string.IsNullOrEmpty(m_strUserName) && !string.IsNullOrEmpty(m_strPwd))
        {
            using (StreamWriter sw = new StreamWriter(GetAccountFilePath(GameFileUseType.CreatePathWrite)))
            {
                if (Record.value)
                {
                    sw.WriteLine("1");
                    sw.WriteLine(StringEncrypt.Encrypt(m_strUserName));
                    sw.WriteLine(StringEncrypt.Encrypt(m_strPwd));
                }
                else
                {
                    sw.WriteLine("0");
                    sw.WriteLine(string.Empty);
                    sw.WriteLine(string.Empty);
                }
                sw.Close();
            }
            GameMainController.Instance.Account = m_strUserName;
        }
    }
    #endregion

    #endregion Self Function
}
