/*
 * A topmost modal view with one message and either an alert button group or a confirm and cancel
 * group. The stored handler for the pressed button runs before the hide tween starts. TweenFinish
 * reports true when the show tween ends, and false after the hide tween once the object is
 * deactivated.
 */
using UnityEngine;
using System;

public class UITopmostTipsView : MonoBehaviour
{
	[SerializeField]
	private GameObject tweenPart;

	[SerializeField]
	private UILabel content;

	[SerializeField]
	private GameObject confirmBtns;

	[SerializeField]
	private GameObject alertBtns;

	[SerializeField]
	private UICamera uiCam;

	private Action sureHandler;

	private Action cancelHandler;

	private TweenControlTips tweenCtrl;
	
	public event Action<bool> TweenFinish;

	public void ShowAlert(string info, Action sureAction)
	{
		ShowView(info);
		sureHandler = sureAction;
		alertBtns.SetActive(true);
	}

	public void ShowConfirm(string info, Action sureAction, Action cancelAction)
	{
		ShowView(info);
		sureHandler = sureAction;
		cancelHandler = cancelAction;
		confirmBtns.SetActive(true);
	}

	private void ShowView(string info)
	{
		// Both button groups are hidden first, so only the group the caller enables stays visible.
		confirmBtns.SetActive(false);
		alertBtns.SetActive(false);
		content.text = info;
		gameObject.SetActive(true);
		// The tween controller is created on the first show and reused after that.
		if (null == tweenCtrl)
		{
			tweenCtrl = TweenControlTips.ShowTweenControl(tweenPart, OnShowFinish);
		}
		else
		{
			tweenCtrl.ShowTweenControl(OnShowFinish);
		}
		uiCam.eventReceiverMask = 32768;
	}

	public void OnSureClick()
	{
		GlobalFunc.InvokeCallback(sureHandler);
		HideView();
	}

	public void OnCancelClick()
	{
		GlobalFunc.InvokeCallback(cancelHandler);
		HideView();
	}

	private void HideView()
	{
		tweenCtrl.HideTweenControl(OnHideFinish);
	}

	private void OnHideFinish()
	{
		gameObject.SetActive(false);
		GlobalFunc.InvokeCallback<bool>(TweenFinish, false);
	}

	private void OnShowFinish()
	{
		GlobalFunc.InvokeCallback<bool>(TweenFinish, true);
	}
}
