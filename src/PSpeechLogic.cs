using UnityEngine;

/// <summary>
/// Thin wrappers over static methods of the native voice class. Each method name string must match
/// the Java side exactly, spelling included, or the call will not find it.
/// </summary>
public class PSpeechLogic
{
	public PSpeechLogic ()
	{
	}
	/// <summary>
	/// 进入语音
	/// </summary>
	/// <param name="roleName">角色名字</param>
	/// <param name="param1">参数1</param>
	/// <param name="param2">参数2</param>
	public static void BeginRecord(string roleName, string param1, string param2)
	{
		// The role name and both parameters are forwarded unchanged.
		PAndroidInterface.CallMethod ("ixlefengotyea.Ixlefengotyea", "GotyeaLogin", roleName, param1, param2);
	}
	/// <summary>
	/// 播放语音
	/// </summary>
	/// <param name="url">语音下载地址</param>
	public static void PlaySpeech(string url)
	{
		PAndroidInterface.CallMethod ("ixlefengotyea.Ixlefengotyea", "startPlay", url);
	}
	/// <summary>
	/// 停止播放语音
	/// </summary>
	public static void StopSpeech()
	{
		PAndroidInterface.CallMethod ("ixlefengotyea.Ixlefengotyea", "stopPlay");
	}
	/// <summary>
	/// 开始录音
	/// </summary>
	public static void StartRecord()
	{
		PAndroidInterface.CallMethod ("ixlefengotyea.Ixlefengotyea", "startTa");
	}
	/// <summary>
	/// 停止录音
	/// </summary>
	public static void StopRecord()
	{
		PAndroidInterface.CallMethod ("ixlefengotyea.Ixlefengotyea", "stopTo");
	}
	/// <summary>
	/// 取消录音
	/// </summary>
	public static void CancleRecord()
	{
		PAndroidInterface.CallMethod ("ixlefengotyea.Ixlefengotyea", "quxiaoLuYin");
	}
}
