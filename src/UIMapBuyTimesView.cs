/*
 * Confirmation popup shown when a multi-pass attempt lacks remaining level runs. ShowPage fills
 * the text from config with the diamond cost, the reset amount and the remaining/total runs, shows
 * the popup, and keeps the confirm callback for OnConfirmClick.
 */
using UnityEngine;
using System;


//使用十连抽功能时，关卡次数不够

public class UIMapBuyTimesView :MonoBehaviour{
	public UILabel desLabl;



	private Action ConfirmAction;

	public void ShowPage(int remainTime,int TotalTime,System.Action confirmAction)
	{
		int useDiamond =ConstValueDB.Instance.GetConstByKey("ResetBuyPassLevelCost");
		desLabl.text=string.Format(GameConstDB.Instance.GetConstByKey("ResetBuyLevelPassTime"),useDiamond,ConstValueDB.Instance.GetConstByKey("ResetLevelTimesValue"),remainTime,TotalTime); 
		TweenControlTips.ShowTweenControl(gameObject);
		ConfirmAction = confirmAction;
	}

	public void OnCancelClick()
	{
		TweenControlTips.HideTweenControl(gameObject);
	}

	public void OnConfirmClick()
	{
		// Without a stored callback the click does nothing and the popup stays open.
		if (ConfirmAction != null)
		{
			ConfirmAction();
			OnCancelClick();
		}
	}
}
