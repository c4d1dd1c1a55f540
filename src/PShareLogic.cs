/*
 * Starts native photo sharing through an Android share interface; the blog path registers
 * ShareCtrl.OnShareCompleted as its result callback and passes the target as a numeric id.
 */
using UnityEngine;

public class PShareLogic
{
	public PShareLogic ()
	{
	}
	public static void Share2Blog(string filePath,string shareContent,ShareTarget platform)
	{
		PCommonLogic.RegisterMessageCallback(ShareCtrl.OnShareCompleted);
		int targetId = (int)platform;
		PAndroidInterface.CallMethod("com.ixlefen.share.IxlefenShareWeiBoInterface","sharePhoto",filePath,shareContent,targetId.ToString(),"0");
	}

	public static void Share2WeChat(string filePath)
	{
		PAndroidInterface.CallMethod("com.ixlefen.share.IxlefenShareWeiBoInterface","sharePhoto",filePath);
		
	}
}
