/*
 * One marker on the chapter map, placed at the position from its LevelPosData; it is either a
 * playable level or a link to the previous or next chapter. InitInfo positions the marker and lays
 * its path pots, which it takes from a pool through the handler given to RegClickAction.
 * RegClickAction must therefore run before InitLevelInfo or InitChapterInfo, or no pots are drawn.
 * Level markers show the guild score and a passed or unlocked badge from server data, while
 * chapter links show a direction label. A click reports the marker's type and id.
 */
using UnityEngine;
using Otome.SocialDatas;
using Protocols;
using System;

/// <summary>
/// 关卡处理.
/// </summary>
public class UISociatyLevelItem : MonoBehaviour {

	public UILabel name;
	public UILabel progress;
	public UILabel chapterLab;
	public GameObject isSelectedIcon;
	public Transform PotTrans;

	private Action<int,int> ClickAction;
	private Func<GameObject> GetPathItemHandler;
    public GameObject ChaptersPart;
    public GameObject FinishedPart;
    public GameObject ReachingPart;
    public int levelId
    {
        get
        {
            // Reads 0 until the marker has been initialised.
            return curPosData != null ? curPosData.Id : 0;
        }
    }

    private LevelPosData curPosData;

    /// <summary>
    /// 会影响关卡的选中状态。
    /// </summary>
    /// <param name="isSelected">If set to <c>true</c> is selected.</param>
    public void SetSelectedState(bool isSelected)
    {
        isSelectedIcon.SetActive(isSelected);
    }
    /// <summary>
    /// 显示章节指示信息.
    /// </summary>
    public void InitChapterInfo(LevelPosData posInfo)
    {
        if (posInfo == null)return;
        InitInfo(posInfo);
        // Any type other than Before is labelled as the next chapter.
        chapterLab.text = curPosData.levelType != LevelType.Before ? GameConstDB.Instance.GetConstByKey("NextChapter") : GameConstDB.Instance.GetConstByKey("BeforeChapter");
        FinishedPart.SetActive(false);
        ReachingPart.SetActive(false);
        name.text = string.Empty;
        //判断下一章节是否开启
        if (curPosData.levelType == LevelType.Next)
        {
            var mapData = NetDataMgr.GetNetData<SociatyMapOnLineData>();
            Protocols.GuildMap netMapData = mapData.GetMapDataById(posInfo.Id);
            // The next chapter link stays visible only when the server has that map and reports it
            // as unlocked.
            gameObject.SetActive(netMapData != null && netMapData.MapState == Protocols.State.unlocked);
        }
        else if (curPosData.levelType == LevelType.Before)
        {

            gameObject.SetActive(true);
        }
        
    }
    public void InitLevelInfo(LevelPosData posInfo,Protocols.GuildLevel netLevelData,SociatyLevelData levelData){
        // Missing position or server data hides the marker.
        if (posInfo == null||netLevelData==null) {
            gameObject.SetActive(false);
            return;
        }
		InitInfo(posInfo);
		if(levelData!=null){
			// The level number is zero-padded to two digits, so 7 shows 07.
			name.text = string.Format("{0:D2}", levelData.LevelID);
		}
		UpdateLevelOnLineInfo(netLevelData);
	}

    private void InitInfo(LevelPosData posInfo){
        gameObject.SetActive(true);
        curPosData = posInfo;
        isSelectedIcon.SetActive(false);
        UpdateItemPosInfo();

		// The chapter decoration is shown for every entry that is not Common.
		ChaptersPart.SetActive(curPosData.levelType != LevelType.Common); 
	}

	void UpdateLevelOnLineInfo(Protocols.GuildLevel netLevelData){
		progress.text = netLevelData.GuildAccScore.ToString();
        // Only passed and unlocked states get a badge; any other state shows neither.
        FinishedPart.SetActive(netLevelData.LevelState == Protocols.State.passed);
        ReachingPart.SetActive(netLevelData.LevelState == Protocols.State.unlocked);
	}

    public void RegClickAction(Action<int,int> clickAction, Func<GameObject> getPotHandler) {
        GetPathItemHandler = getPotHandler;
        ClickAction = clickAction;
    }
    void UpdateItemPosInfo() {
        transform.localPosition = curPosData.Pos;
        // Without a pot handler, only the marker's position is set.
        if (GetPathItemHandler == null) return;
        for (int i = 0; i < curPosData.Pots.Length; i++)
        {
            GameObject itemObject = GetPathItemHandler();
            if (itemObject != null)
            {
                // Stops any scale tween on a reused pot and clears its finish callbacks, so
                // leftover animation does not change the scale reset below.
                TweenScale tween = itemObject.GetComponent<TweenScale>();
                if (tween != null)
                {
                    tween.onFinished.Clear();
                    tween.enabled = false;
                }
                itemObject.transform.parent = PotTrans;
                GlobalFunc.ResetTransform(itemObject.transform);
                itemObject.transform.localPosition = curPosData.Pots[i];
                itemObject.transform.localScale = Vector3.one;
            }
        }
    }

	public void OnItemClick()
	{
        // Sends the level type as an int together with the entry id.
        GlobalFunc.InvokeDelegate(ClickAction, (int)curPosData.levelType, curPosData.Id);
	}
}
