using UnityEngine;
using System;
using System.Collections.Generic;
using Protocols;

public class PCommonLogic
{
	private const string SDK_MGR = "com.ixlefen.common.inface.SDKManager";

	/// <summary>
	/// 当前平台ID
	/// </summary>
	public static PID PlatformID{
        get
        {
			PID pf = PID.Internal;
#if UNITY_IOS
			pf = PID.MATW;
#elif UNITY_ANDROID
            pf = PID.INDONESIA_YY;
#endif
			return pf;
		}
	}
	/// <summary>
	/// 分享
	/// </summary>
	public static void SendShareMessage(PCallback<string> cb){
		RegisterMessageCallback(cb);
		SendPlatformMessage (PEventMessage.Share);
	}
	/// <summary>
	/// 切换账号
	/// </summary>
	public static void SendLoginMessage(PCallback<string> cb){
		RegisterMessageCallback(cb);
		SendPlatformMessage (PEventMessage.Login);
	}
	/// <summary>
	/// Umeng行为统计
	/// </summary>
	/// <param name="eventname"></param>
	public static void OnUmengEvent(string eventname){
		CallPlatformMethod("onUmengEvent",eventname);
	}
	public static void GetPushChannelid(){
		CallPlatformMethod("getPushChannelid");
	}
	
	/// <summary>
	/// 支付
	/// </summary>
	public static void SendPaymentMessage(){
		SendPlatformMessage (PEventMessage.Payment);
	}
	/// <summary>
	/// 个人中心
	/// </summary>
	public static void SendUserCenterMessage(){
		SendPlatformMessage (PEventMessage.UserCenter);
	}
	/// <summary>
	/// 退出游戏，如果退出提示，则cb为空
	/// </summary>
	/// <param name="cb"></param>
	public static void SendLoginOutMessage(PCallback cb = null){
		bool bHasThirdExit = false;
		bHasThirdExit = PAndroidInterface.CallStaticMethod<bool> (SDK_MGR, "hasThirdExit");
		
		if(!bHasThirdExit && cb != null){
			cb();
		}
	}
	/// <summary>
	/// 账号绑定
	/// </summary>
	public static void SendBindAccountMessage(){
		SendPlatformMessage (PEventMessage.BindAccount);
	}
	/// <summary>
	/// 多账号
	/// </summary>
	public static void SendSwitchAccountMessage(){
		SendPlatformMessage (PEventMessage.SwitchAccount);
	}
	/// <summary>
	/// 邀请朋友
	/// </summary>
	public static void SendInviteFriendMessage(){
		SendPlatformMessage (PEventMessage.InviteFriend);
	}
	
	/// <summary>
	/// 开荒
	/// </summary>
	public static void SendEnterWorldMessage()
	{
		SendPlatformMessage (PEventMessage.EnterWorld);
	}
	/// <summary>
	/// 退荒
	/// </summary>
	public static void SendExitWorldMessage()
	{
		SendPlatformMessage (PEventMessage.ExitWorld);
	}
	/// <summary>
	/// 联系我们
	/// </summary>
	public static void SendContactUsMessage(){
		SendPlatformMessage (PEventMessage.ContactUs);
	}
	#region 搜索对手
	public static void SendMatchMessage(){
		SendPlatformMessage (PEventMessage.Match);
	}
#endregion
	/// <summary>
	/// 游戏公告
	/// </summary>
	public static void SendAnnouncementMessage(){
		SendPlatformMessage (PEventMessage.Announcement);
	}
	/// <summary>
	/// 积分墙
	/// </summary>
	public static void SendIntegralWallMessage(){
		SendPlatformMessage (PEventMessage.IntegralWall);
	}
	/// <summary>
	/// 防沉迷
	/// </summary>
	public static void SendAntiAddictionMessage(){
		SendPlatformMessage (PEventMessage.AntiAddiction);
	}
	/// <summary>
	/// vip
	/// </summary>
	public static void SendVIPMessage(){
		SendPlatformMessage (PEventMessage.VIP);
	}
	/// <summary>
	/// 上传图片 
	/// </summary>
	public static void SendUploadPhotoMessage(){
		SendPlatformMessage (PEventMessage.UploadPhotoNotice);
	}
	#region Facebook相关
	public static void SendFacebookCircleMessage()
	{
		SendPlatformMessage (PEventMessage.FacebookCircle);
	}
	
	public static void SendFacebookFacebookTribeMessage()
	{
		SendPlatformMessage (PEventMessage.FacebookTribe);
	}

	public static void SendFacebookInvitationMessage(PCallback<string> cb)
	{
		RegisterMessageCallback(cb);
		SendPlatformMessage (PEventMessage.FacebookInvitation);
	}
	#endregion
	public static void OnResourceCleanClick()
	{
		CallPlatformMethod("getShowChooseOptions");
	}
	public static void SendUserInfoMessage(PUserInfo userInfo)
	{
		string strMsg = userInfo.ToString();
		if (!string.IsNullOrEmpty (strMsg)) {
			CallPlatformMethod ("setUserInfo", strMsg);
		} else {
			Logger.LogError ("Platform SetUserInfo error, Param can not be null.");
		}
	}
	/// <summary>
	/// 调用SDK充值方法
	/// </summary>
	/// <param name="price">钻石价格</param>
	/// <param name="payItemId">充值的物品id</param>
	public static void Pay(int price, int payItemId)
	{
        Logger.Log("[DoPay Price is ]" + price + "  payItem id is  " + payItemId);
		CallPlatformMethod("startPay", price.ToString(),payItemId.ToString());
	}
	public static void SendPlatformMessage(PEventMessage nWhat){
		PAndroidInterface.CallStaticMethod (SDK_MGR, "SendUnityMessage", (int)nWhat);
	}
	public static void CallPlatformMethod(string methodName, params string[] args)
	{
		int nLength = 1;
		if (args != null) {
			nLength += args.Length;	
		}
		string[] listParams = new string[nLength];
		listParams[0] = methodName;
		for(int i = 0; i < args.Length; i++)
		{
			listParams[i + 1] = args[i];
		}
		PAndroidInterface.CallStaticMethod (SDK_MGR, "invoke", (object)listParams);
	}
	public static string CallPlatformMethodString(string methodName, params string[] args)
	{
		string strRet=String.Empty;
		int nLength = 1;
		if (args != null) {
			nLength += args.Length;	
		}
		string[] listParams = new string[nLength];
		listParams[0] = methodName;
		for(int i = 0; i < args.Length; i++)
		{
			listParams[i + 1] = args[i];
		}
		return strRet;
	}
	/// <summary>
	/// 获取SDCard路径
	/// </summary>
	/// <returns>The android sD card dir.</returns>
    public static string GetAndroidSDCardDir()
    {
		string strPath = null;
		AndroidJavaObject environment = null;
		using(environment = PAndroidInterface.CallStaticMethod<AndroidJavaObject>("android.os.Environment", "getExternalStorageDirectory"))
		{
			strPath = PAndroidInterface.CallMethod<string>(environment, "toString");
		}
		environment.Dispose();
		environment = null; 
		return strPath;
    }
	
	public static string GetStorageDir()
	{
		string local = Application.persistentDataPath;

#if UNITY_ANDROID && !UNITY_EDITOR
		try{
			local =  PAndroidInterface.CallStaticMethod<string>( "com.ixlefen.autoupdate.AutoUpdate", "getSDPath" );
		}catch( Exception e){
			Logger.LogException(e);
		}
#endif
		return local;
	}
	public static void ShowToast(string tips)
	{
		AndroidJavaObject currActivity = null;
		using(currActivity = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
		{
			PAndroidInterface.CallMethod(currActivity,"showToast", tips);
		}
		currActivity.Dispose();
		currActivity = null;
	}
	/// <summary>
	/// Android复制到剪切板
	/// </summary>
	/// <param name="content">Content.</param>
	public static void CopyContentToClipboard(string content)
	{
		//调用android原始复制
		CallPlatformMethod("clipboardText",content);
		//调用unity复制
		NGUITools.clipboard = content;
	}
	/// <summary>
	/// 注册获得channelid回掉
	/// </summary>
	/// <param name="cbGetChannelID">Cb get channel I.</param>
	public static void RegisterGetChannelID(PCallback<string> cbGetChannelID)
	{
		RegisterMessageCallback(cbGetChannelID);
	}
	/// <summary>
	/// 显示生日设置界面
	/// 注册三个函数
	/// </summary>
	/// <param name="cbCreateAndroidMsgDay">Cb create android message day.</param>
	/// <param name="cbCreateAndroidMsgMonth">Cb create android message month.</param>
	/// <param name="cbCreateAndroidMsgYear">Cb create android message year.</param>
	public static void ShowBirtydaySet(PCallback<string> cbCreateAndroidMsgDay,PCallback<string> cbCreateAndroidMsgMonth,PCallback<string> cbCreateAndroidMsgYear)
	{
		RegisterMessageCallback (cbCreateAndroidMsgDay);
		RegisterMessageCallback (cbCreateAndroidMsgMonth);
		RegisterMessageCallback (cbCreateAndroidMsgYear);
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("showBirthdaySet");
			}
		}
	}
	/// <summary>
	/// 更改生日设置界面
	/// 注册三个回掉
	/// </summary>
	/// <param name="cbAndroidMsgDay">Cb android message day.</param>
	/// <param name="cbAndroidMsgMonth">Cb android message month.</param>
	/// <param name="cbAndroidMsgYear">Cb android message year.</param>
	public static void ChangeBirthdaySet(PCallback<string> cbAndroidMsgDay,PCallback<string> cbAndroidMsgMonth,PCallback<string> cbAndroidMsgYear)
	{
		RegisterMessageCallback (cbAndroidMsgDay);
		RegisterMessageCallback (cbAndroidMsgMonth);
		RegisterMessageCallback (cbAndroidMsgYear);
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("showBirthdaySet");
			}
		}
	}
	/// <summary>
	/// 拍照
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="roleId">Role I.</param>
	/// <param name="path">Path.</param>
	public static void CaptureTexture(PCallback<string> cbCaptureTextureResult, byte type, uint roleId, string path)
	{
		RegisterMessageCallback (cbCaptureTextureResult);
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("captureTexture",type,roleId.ToString(),path);
			}
		}
	}

	public static void RegisterMessageCallback(PCallback<string> cb)
	{
		if (cb != null) {
			string strKey = cb.Method.Name;
			PT_ThirdNoticer.RegisterMessageCallback (strKey, cb);
		}
	}
	public static void RemoveAllMessageCallback()
	{
		PT_ThirdNoticer.RemoveAllMessageCallback ();
	}

	/// <summary>
	/// ios付款入口
	/// 测试代码
	/// </summary>
	private static void IOSPay(int payItemId)
	{

        if (!PPayBlacklistLogic.IOSChackRecharge(payItemId))
        {
            string roleId = ((GameMainController.Instance.RoleId & 1099511627775ul) + 100000ul).ToString();
            TipsManager.Instance.ShowTips(TipsType.Sure, string.Format(GameConstDB.Instance.GetConstByKey("IosInPayBlackList"), roleId), null, null, true);
            Logger.Log(string.Format("[ios] item {0} in pay black list", payItemId));
            return;
        }

        if (SingletonVirtualDataBase<PayInfoDB>.Instance.IOSPayInfoIsNull())
        {
            onGetPurchaseForm = IOSSendPayInfo;
            currPayItemId = payItemId;
            GetPurchaseForm();
        }
        else
        {
            onGetPurchaseForm = null;
            IOSSendPayInfo(payItemId);
        }
	}

    static Action<int> onGetPurchaseForm;
    static int currPayItemId;

    private static void IOSSendPayInfo(int payItemId)
    {
        //不需要validate 可以随意写个字符串
        string productId = string.Format("{0}{1}", IOS_PRODUCT_ID_PREFIX, payItemId);
        Logger.Log("[IOSPay payItem is ]" + productId);
        CallPlatformMethod("pay", productId);
        //添加本次完成的操作
        RegisterMessageCallback(PurchasePaySuccess);
        //添加失败的操作
        RegisterMessageCallback(PurchasePaytFail);
    }
    private static string IOS_PAY_INFO_NAME = "PayInfo.ini";
    public static string IOS_PRODUCT_ID_PREFIX = "com.ixlefen.otome.item";

    //ios 获取内购列表
    public static void GetPurchaseForm()
    {
        Logger.Log("Start Get Purchase Form!");
        CallPlatformMethod("getPayProject");
        RegisterMessageCallback(PurchaseFormGetSuccess);
        RegisterMessageCallback(PurchaseFormGetFail);
    }



    public static void PurchaseFormGetSuccess(string info)
    {
        Logger.Log(string.Format("IOS Purchase Form Get Success!"));
        Logger.Log(info);
        SingletonVirtualDataBase<PayInfoDB>.Instance.SerializeIOSPayData(info);

        if(onGetPurchaseForm!=null)
        {
            onGetPurchaseForm(currPayItemId);
        }
    }

    public static void PurchaseFormGetFail(string info)
    {
        Logger.LogError(string.Format("IOS Purchase Form Get Fail info: {0}", info));
    }

    public static void PurchasePaySuccess(string token)
    {
        Logger.Log("IOS Purchase Pay token received");
        AddIOSPayInfo(token);

        TradeReq req = new TradeReq();
        
        req.orderInfo = string.Format("{0}+{1}", token, PPayBlacklistLogic.IosChannelID);
        req.PlantformName = "ios";
        NetworkLogic.SendProto(req,true);
    }

    public static void PurchasePaytFail(string info)
    {
        Logger.LogError(string.Format("IOS Purchase Pay info is {0}", info));
        TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("TimeOut"), null, null, true);
    }

    public static void CheckIOSPayEnd()
    {
        List<string> ret = GetIOSPayEndInfo();
        if(ret!=null)
        {
            for (int i = 0; i < ret.Count; i++)
            {
                string token = ret[i].Replace(IOS_TOKEN_REPLACE,"=");

                TradeReq req = new TradeReq();
                req.orderInfo = string.Format("{0}+{1}", token, PPayBlacklistLogic.IosChannelID);
                req.PlantformName = "ios";
                //指定timeout值，主要是为了防止此时有网络类型的相关弹窗，导致服务器回应此请求前退出游戏。（此时会报网络类型弹窗错误）
                NetworkLogic.SendProto(req, false);
            }
        }
    }

    static string IOS_TOKEN_REPLACE = "#@#";

    public static List<string> GetIOSPayEndInfo()
    {
        List<string> ret = null;
        IniFile iniFile = new IniFile(GameFileUtil.GetFilePath(GameFileType.Config, IOS_PAY_INFO_NAME, GameFileUseType.Read), false);
        if (iniFile != null)
        {
            iniFile.ParseIni();
            Dictionary<string, string> section = iniFile.GetSectionInfo(GameMainController.Instance.RoleId.ToString());
            if (section != null && section.Count > 0)
            {
                ret = new List<string>();
                foreach (string key in section.Keys)
                {
                    ret.Add(key);
                }
            }
        }
        return ret;
    }

    public static void AddIOSPayInfo(string token)
    {
        token = token.Replace("=", IOS_TOKEN_REPLACE);
        IniFile iniFile = new IniFile(GameFileUtil.GetFilePath(GameFileType.Config, IOS_PAY_INFO_NAME, GameFileUseType.CreatePathWrite), false);
        if (iniFile != null)
        {
            iniFile.ParseIni();
            iniFile.AddInt(GameMainController.Instance.RoleId.ToString(), token, 0);
            iniFile.SaveIni();
        }
    }

    public static void DelectIOSPayInfo(string token)
    {
        token = token.Replace("=", IOS_TOKEN_REPLACE);
        IniFile iniFile = new IniFile(GameFileUtil.GetFilePath(GameFileType.Config, IOS_PAY_INFO_NAME, GameFileUseType.CreatePathWrite), false);
        if (iniFile != null)
        {
            iniFile.ParseIni();
            iniFile.RemoveConfig(GameMainController.Instance.RoleId.ToString(), token);
            iniFile.SaveIni();
        }
    }
}
