using System.Collections.Generic;
using Otome.SocialDatas;
using Protocols;
using UnityEngine;

/// <summary>
/// The guild map: the chapter list and the current chapter's levels, which a click plays in the
/// dressing room (BagSociatyMapDecorator), the tiles to the chapters before and after, and the
/// chapters' exchange suits.
/// </summary>
public class SocialtyMapCtrl : NetworkBehaviour
{
    public SociatyMapView mapView;
    public UISociatyMapExchangeView exchangeView;
    public List<int> ExchangeSuits = new List<int>();
    private List<SocialChapterData> chapters;
    private SocialChapterData curChapter;

    public void ShowMainMap()
    {
        gameObject.SetActive(true);
        mapView.BackHandler = OnBack;
        mapView.ChapterClickHandler = OnChapterClick;
        mapView.LevelClickHander = OnLevelClick;
        mapView.ChapterAwardHandler = ShowChapterExchangeAwardView;
        exchangeView.ItemClickHandler = SuitCollectShow.ShowSuit;
        chapters = SingletonVirtualDataBase<SocailChapterDB>.Instance.Chapters;
        mapView.InitChapterView(chapters);
        SocialChapterData start = null;
        foreach (SocialChapterData chapter in chapters)
        {
            if (start == null || IsUnlocked(chapter.Id))
            {
                start = chapter;
            }
        }
        if (start != null)
        {
            ShowChapter(start);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowChapterExchangeAwardView()
    {
        exchangeView.ShowChapterAwardView(ExchangeSuits);
    }

    private bool IsUnlocked(int chapterId)
    {
        GuildMap map = NetDataMgr.GetNetData<SociatyMapOnLineData>().GetMapDataById(chapterId);
        return map != null && map.MapState != State.locked;
    }

    private void ShowChapter(SocialChapterData chapter)
    {
        curChapter = chapter;
        mapView.ShowLevelsView(chapter);
        mapView.SetLevelItem2Center(mapView.GetMapFirstLevelId());
    }

    private bool OnChapterClick(int chapterId)
    {
        SocialChapterData chapter = chapters.Find(m => m.Id == chapterId);
        if (chapter == null || !IsUnlocked(chapterId))
        {
            GlobalFunc.StaticSmallTips("SystemLocked");
            return false;
        }
        ShowChapter(chapter);
        return true;
    }

    /// <summary>
    /// An open level is played in the dressing room; the tiles before and after a chapter lead to
    /// the neighbouring chapter.
    /// </summary>
    private void OnLevelClick(int levelType, int id)
    {
        if ((LevelType)levelType == LevelType.Common)
        {
            mapView.SetSelected(id);
            SociatyLevelData level = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(id);
            if (level != null && !level.IsUnlocked)
            {
                TipsManager.Instance.ShowSmallTips(level.GetUnLockDes);
                return;
            }
            SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Bag, new BagCtrl.BagSociatyMapDecorator(), true, id);
            return;
        }
        int index = chapters.IndexOf(curChapter) + ((LevelType)levelType == LevelType.Next ? 1 : -1);
        if (index >= 0 && index < chapters.Count)
        {
            OnChapterClick(chapters[index].Id);
        }
    }

    private void OnBack()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitModule);
    }
}
