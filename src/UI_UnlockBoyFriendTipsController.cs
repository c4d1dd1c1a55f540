/*
 * Shows the unlocked-boyfriend tip. The id from the first argument is kept so that a click on the
 * portrait, bound in Awake, opens the BoyFriend scene for that boyfriend. Show and close animate
 * the child named TweenControl.
 */
using UnityEngine;

public class UI_UnlockBoyFriendTipsController : UI_SystemTipsController 
{
	#region Members

	// 男友图片
	[SerializeField]
	private UITexture m_BoyFirendSprite;
	
	// 男友ID
	private int m_nBoyFriendId;

	#endregion
	
	#region Func
	
	/// <summary>
	/// 展示解锁成功提示
	/// </summary>
	public override void ShowTips(params object[] args) 
	{
		m_nBoyFriendId = GlobalFunc.ArgsParse<int>(0, args);

		m_BoyFirendSprite.MakePixelPerfect();
		
		gameObject.SetActive(true);

		// 使用滚动缩放的动画
		TweenControlTips.ShowTweenControl(transform.FindChild("TweenControl").gameObject);
	}

	/// <summary>
	/// 收起提示
	/// </summary>
	public override void CloseTips() 
	{
		// The one-shot callback and deactivation wait until the hide tween has finished.
		TweenControlTips.HideTweenControl(transform.FindChild("TweenControl").gameObject, delegate 
		{
			DoCallback();

			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// 点击分享
	/// </summary>
	public void OnClickShare() 
	{
		if (TipsManager.Instance != null) 
		{
			TipsManager.Instance.ShowSmallTips("分享成功～（怎么可能我们还没接分享呢！）");
		}
		else 
		{
			Logger.LogError("TipsManager.Instance is null.");
		}
	}
	
	/// <summary>
	/// 点击遮罩
	/// </summary>
	public void OnClickBlock() 
	{
		CloseTips();
	}

	/// <summary>
	/// 点击男生跳转到养成界面
	/// </summary>
	public void OnClickBF(GameObject go) 
	{
		// The scene is opened first, with true and the boyfriend id as arguments, and the tip
		// closes afterwards.
		SceneManager.Instance.ShowScene(GameScene.BoyFriend, new object[] { true, m_nBoyFriendId });
		CloseTips();
	}

	#endregion

	void Awake() 
	{
		UIEventListener.Get(m_BoyFirendSprite.gameObject).onClick = OnClickBF;
	}
}
