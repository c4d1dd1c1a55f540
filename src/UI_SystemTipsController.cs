using UnityEngine;

/// <summary>
/// Base class for pop-up tips. Subclasses call DoCallback when they close.
/// </summary>
public abstract class UI_SystemTipsController : MonoBehaviour
{
	#region Members
	
	// 系统弹出提示在关闭时执行的回调
	public System.Action OnCloseOnce;

	#endregion

	#region Func
	
	/// <summary>
	/// 显示提示
	/// </summary>
	public abstract void ShowTips(params object[] args);

	/// <summary>
	/// 收起提示
	/// </summary>
	public abstract void CloseTips();

	/// <summary>
	/// 执行回调操作
	/// </summary>
	protected void DoCallback() 
	{
		if (OnCloseOnce != null) 
		{
			// The callback is cleared after it runs, so each assigned callback runs at most once.
			OnCloseOnce();
			OnCloseOnce = null;
		}
	}

	#endregion
}
