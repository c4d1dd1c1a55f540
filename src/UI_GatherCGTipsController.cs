/*
 * Shows a collected CG picture whose sprite name is the first tip argument. Clicking the mask
 * closes it, which deactivates the view and runs the one-shot close callback. Share only shows a
 * fixed small tip.
 */
using UnityEngine;

public class UI_GatherCGTipsController : UI_SystemTipsController
{
	#region Members
	
	// CG图片Sprite
	[SerializeField] 
	private UISprite m_CgSprite;

	#endregion

	#region Func
	
	/// <summary>
	/// 显示收集到的CG
	/// </summary>
	public override void ShowTips(params object[] args) 
	{
		gameObject.SetActive(true);
		m_CgSprite.spriteName = GlobalFunc.ArgsParse<string>(0, args);
	}

	/// <summary>
	/// 收起显示
	/// </summary>
	public override void CloseTips() 
	{
		gameObject.SetActive(false);
		DoCallback();
	}

	/// <summary>
	/// 点击遮罩
	/// </summary>
	public void OnClickBlock() 
	{
		CloseTips();
	}

	/// <summary>
	/// 点击分享
	/// </summary>
	public void OnClickShare() 
	{
		TipsManager.Instance.ShowSmallTips("分享成功～（怎么可能我们还没接分享呢！）");
	}
	
	#endregion
}
