/*
 * Shows a vertical popup for a favor value change, run as a queued task. StartTask shows the tip
 * from TipsArgs, a fixed timer closes it after TipsShowTime, and closing sets IsDone so the queue
 * can move on. DoneAtOnce closes the tip early through the same path.
 */
using UnityEngine;
using System;

public class UIFavorTipsCtrlVertical : MonoBehaviour, ITask
{
	#region Members

	// 增加或减少的数值
	public object[] TipsArgs = null;

	// 增加数值时显示的 Sprite
	[SerializeField]
	private GameObject plusGo;

	// 减少数值时显示的 Sprite
	[SerializeField]
	private GameObject minusGo;
	
	// 数字显示控制
	[SerializeField]
	private UI_SpriteNumberController numberCtrl;
	
	// 绑定数字容器
	[SerializeField]
	private UIGrid numberLayoutGrid;

	// 颜色1的数字前缀
	[SerializeField]
	private UISprite normalDigitPrefab;
	// 颜色1的数字前缀
	[SerializeField]
	private string normalPrefix;

	// 颜色2的数字前缀
	[SerializeField]
	private UISprite grayDigitPrefab;
	// 颜色2的数字前缀
	[SerializeField]
	private string grayPrefix;

	// 系统提示停留时间
	public float TipsShowTime = 3f;

	// 用于控制伴随好感值变化的Timer
	private Timer.TimerHandler timerHandler;

	#endregion

	#region Func
	
	/// <summary>
	/// 逐条显示伴随好感度变化提示
	/// </summary>
	public void ShowTips(params object[] args) 
	{
		int num = GlobalFunc.ArgsParse<int>(0, args);
		gameObject.SetActive(true);

		// A positive value shows the plus sign with normal digits. A negative value shows the
		// minus sign and its absolute value in gray digits, so -15 shows 15. Zero only logs an
		// error, yet the object is still shown and the close timer still runs.
		if (num > 0) 
		{
			minusGo.SetActive(false);
			plusGo.SetActive(true);
			numberCtrl.ShowNumber(num, true, numberLayoutGrid, normalDigitPrefab, normalPrefix);
		} 
		else if (num < 0) 
		{
			plusGo.SetActive(false);
			minusGo.SetActive(true);
			numberCtrl.ShowNumber(Mathf.Abs(num), true, numberLayoutGrid, grayDigitPrefab, grayPrefix);
		} 
		else 
		{
			Logger.LogError("IntimacyTip get change number 0.");
		}
		
		timerHandler = Timer.RegFixedSchedule(TipsShowTime, CloseTips);
	}
	
	/// <summary>
	/// 关闭系统提示
	/// </summary>
	public void CloseTips() 
	{
		if (timerHandler != null) 
		{
			timerHandler.RemoveTimer();
		}
		
		// Unity's overloaded null check skips deactivation once the component is destroyed, but
		// IsDone is still set.
		if (this != null) 
		{
			gameObject.SetActive(false);
		}

		IsDone = true;
	}

	/// <summary>
	/// 开始显示列表项
	/// </summary>
	public void StartTask() 
	{
		if (TipsArgs != null) 
		{
			IsDone = false;
			ShowTips(TipsArgs);
		} 
		else 
		{
			IsDone = true;
		}
	}

	/// <summary>
	/// 完成显示
	/// </summary>
	public bool IsDone { get; private set; }
	
	/// <summary>
	/// 立即完成显示
	/// </summary>
	public void DoneAtOnce() 
	{
		CloseTips();
	}

	#endregion
}
