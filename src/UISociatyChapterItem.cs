/*
 * One entry in the chapter switch list, showing the chapter name, icon, lock state, progress
 * percentage and a double-reward flag. Clicks go to a handler registered by the list owner, and
 * the extra callback fires only when that handler returns true. From Awake until OnDestroy the
 * item listens for UpdateDouble messages so it can refresh the flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Otome.SocialDatas;

/// <summary>
/// 章节选择列表
/// </summary>
public class UISociatyChapterItem : MonoBehaviour {

	public UILabel Name;
	public UISprite Icon;
    public UISprite lockedSprite;
	public UILabel progress;
	public UISlider progressSlider;
	public GameObject doubleFlag;
	private int ChapterId;
	private System.Func<int,bool> clickAction;
	private System.Action clickCallBack;
    private SociatyChapterOnlineData onlineData;
	
	/// <summary>
	/// 初始化章节信息.
	/// </summary>
    /// <param name="chapterData">Chapter data.</param>
	public void InitInfo(SocialChapterData chapterData) {
		gameObject.SetActive(true);
		ChapterId = chapterData.Id;
        onlineData = new SociatyChapterOnlineData(chapterData);
		Name.text = chapterData.Name;

		Icon.spriteName = chapterData.Icon;
		lockedSprite.enabled = onlineData.MapState == Protocols.State.locked;
        float value = onlineData.Progress;
		// Progress is truncated after scaling, so 0.456 shows 45 in the percent format.
		progress.text = string.Format(GameConstDB.Instance.GetConstByKey("ProgressPercent"), (int)(value * 100));
		progressSlider.value = value;
		UpdateDoubleFlag(ChapterId);
	}

	public void RegClickAction(System.Func<int,bool> handler,System.Action callBack) {
		clickAction = handler;
		clickCallBack = callBack;
	}

	public void OnItemClick() {
		if (clickAction!=null &&clickAction(onlineData.Id))
		{
			GlobalFunc.InvokeCallback(clickCallBack);
		}
		
	}

	/// <summary>
	/// An id of 0 refreshes every chapter item; any other id refreshes only the item with that
	/// chapter id.
	/// </summary>
	private void UpdateDoubleFlag(int id) {
		if (id != 0 && id != ChapterId) return;
		List<LevelTimesRewardData> levelTimesRewardDatas = LevelTimesRewardDB.Instance.GetLevelTimesRewardDataSociaty(
			LevelTimesRewardDB.LevelTimesRewardType.Sociaty, ChapterId);
		if (levelTimesRewardDatas != null)
			doubleFlag.SetActive(LevelTimesRewardDB.Instance.GetLevelTimesRewardChapterState(levelTimesRewardDatas));
		else
			doubleFlag.SetActive(false);
	}


	void Awake() {
		Messenger<LevelTimesRewardMsg>.Listen<int>(LevelTimesRewardMsg.UpdateDouble, UpdateDoubleFlag);
	}

	void OnDestroy() {
		Messenger<LevelTimesRewardMsg>.RemoveListener<int>(LevelTimesRewardMsg.UpdateDouble, UpdateDoubleFlag);
	}
}
