/*
 * Popup about a chapter's unlock condition or a suit collection requirement, with a description, a
 * collection line and a set of buttons chosen by _ShowBtns. UpdateSuitUiInfo stores the suit id
 * and shows the left and view-suit buttons. UpdateOtherUiInfo sets the text from the condition
 * type and the player's progress. The view-suit button hides the popup and then shows the stored
 * suit; the confirm button opens the mall scene.
 */
using UnityEngine;


public class UIMapSuitView : MonoBehaviour
{
	[SerializeField]
	private UILabel suitDesLab;
	[SerializeField]
	private UILabel collectionInfo;
	[SerializeField]
	private GameObject midBtnGameObject;
	[SerializeField]
	private GameObject leftBtnGameObject;
	[SerializeField]
	private GameObject rightBtnGameObject;

	[SerializeField]
	private GameObject ToViewSuitBtn;

	private int suitId;

	public void UpdateSuitUiInfo(int suitid, string desInfo, string collectinfo)
	{
		suitId = suitid;
		suitDesLab.text = desInfo;
		collectionInfo.enabled = true;//开启这个字段
		collectionInfo.text = string.Format(GameConstDB.Instance.GetConstByKey("NeedCollectSuitDes"), collectinfo);
		// Clears all three buttons before the left one is turned back on.
		_ShowBtns(CloseType.None);
		leftBtnGameObject.SetActive(true);
		ToViewSuitBtn.SetActive(true);
	}

	public void UpdateOtherUiInfo(Protocols.MapUnlockCodition chapterUnlockCodition, int nowCount)
	{
		collectionInfo.enabled = true;//开启这个字段
		// The view-suit button is shown only for the suit collection condition. For condition
		// types the switch does not handle, only this button and collectionInfo change.
		ToViewSuitBtn.SetActive(chapterUnlockCodition.UnlockType == Protocols.UnlockConditionType.SuitCollectionReached);
		switch (chapterUnlockCodition.UnlockType)
		{
			case Protocols.UnlockConditionType.ItemCollectionCount:
				{
					// Example: UnlockValue 10 and nowCount 6 show the required and current counts
					// with the left and right buttons; nowCount 10 shows the finished text with
					// the middle button.
					if (nowCount >= chapterUnlockCodition.UnlockValue)
					{
						suitDesLab.text = GameConstDB.Instance.GetConstByKey("FinishedChapterUnlockDes");
						_ShowBtns(CloseType.middle);
					}
					else
					{
						suitDesLab.text = string.Format(GameConstDB.Instance.GetConstByKey("ChapterSuitUnlockDes"), chapterUnlockCodition.UnlockValue, nowCount);
						_ShowBtns(CloseType.Both);
					}
					collectionInfo.enabled = false;
					break;
				}
			case Protocols.UnlockConditionType.SGradeCount:
				{
					// Here the middle button is used whether or not the count is reached.
					if (nowCount >= chapterUnlockCodition.UnlockValue)
					{
						suitDesLab.text = GameConstDB.Instance.GetConstByKey("FinishedChapterUnlockDes");
					}
					else
					{
						suitDesLab.text = string.Format(GameConstDB.Instance.GetConstByKey("ChapterSUnlockDes"), chapterUnlockCodition.UnlockValue);
					}
					collectionInfo.enabled = false;
					_ShowBtns(CloseType.middle);
					break;
				}
		}
	}

	/// <summary>
	/// 显示按钮事件
	/// </summary>
	internal enum CloseType
	{
		None,//不显示按钮（当服饰收集达到要求时显示该状态）
		Both,//显示左右两个按钮
		middle,//显示中间的这个YES按钮（当章节事件收集达到要求时）
	}
	private void _ShowBtns(CloseType closeType)
	{
		// Each button is shown only for its matching type, so None leaves all three hidden.
		midBtnGameObject.SetActive(closeType == CloseType.middle);
		leftBtnGameObject.SetActive(closeType == CloseType.Both);
		rightBtnGameObject.SetActive(closeType == CloseType.Both);
		if (closeType == CloseType.None)
		{
			midBtnGameObject.SetActive(false);
			leftBtnGameObject.SetActive(false);
			rightBtnGameObject.SetActive(false);
		}
	}

	public void OnClickConfrimClick()
	{
		AbsModuleInOutDecorator decorator = new MallItemSourceDecorator();
		SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Mall, decorator);
	}

    
	public void ShowModelSuit()
	{
		// suitId is set only by UpdateSuitUiInfo; while it is 0, nothing is shown.
		if (suitId != 0)
			SuitCollectShow.ShowSuit(suitId);
	}

	public void OnClickGoViewSuitClick()
	{
		AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
		// The suit is shown from the hide tween's callback, after the popup has closed.
		TweenControlTips.HideTweenControl(gameObject, ShowModelSuit);
	}

	public void ShowView()
	{
		TweenControlTips.ShowTweenControl(gameObject);
	}

	public void OnClickCancelClick()
	{
		AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
		TweenControlTips.HideTweenControl(gameObject);
	}
}
