/*
 * Builds the map screen from data. InitViewPage fills the chapter list from the active map data,
 * and ShowPage lays out one level control per chapter entry of the given map. The id lookups find
 * shown level controls, which SetMaxLevelEffectPos uses to move the mark. Level and chapter
 * controls are made once and kept in two lists, so later calls reuse them and only add controls
 * when the data is longer. Clicks are not handled here: they go out through LevelItemClickEvent,
 * ChapterItemClickEvent and the registered difficulty switch, whose bool result is not read.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The scenario map: the current chapter's level spots, the chapter list, the difficulty switch,
/// the mark on the furthest level, and the chapter's suit collection.
/// </summary>
public class UIMapView : MonoBehaviour
{
    public UILabel ChapterNameLabel;
    public UI_ChapterShow LevelItemPrefab;
    public Transform LevelRoot;
    public GameObject ChapterSelect;
    public UI_AreaShow AreaPrefab;
    public UIGrid AreaGrid;
    public GameObject MaxLevelEffect;
    public UIMapSuitView SuitView;
    public Action BackClickAction;
    public Action<GameObject> LevelItemClickEvent;
    public Action<GameObject> ChapterItemClickEvent;
    private Func<EDifficulty, bool> m_DifficultySwitch;
    /// <summary>
    /// Level controls by position: entry i shows map.Chapters[i]. The list only grows, and entries
    /// past the current chapter count are hidden rather than destroyed.
    /// </summary>
    private List<UI_ChapterShow> m_LevelItems = new List<UI_ChapterShow>();
    /// <summary>
    /// Chapter controls by position, one per active map; this list also only grows.
    /// </summary>
    private List<UI_AreaShow> m_AreaItems = new List<UI_AreaShow>();

    public void InitViewPage()
    {
        ChapterSelect.SetActive(false);
        MaxLevelEffect.SetActive(false);
        MapData[] maps = MapDB.Instance.NowActiveMapDatas;
        for (int i = 0; i < maps.Length; ++i)
        {
            if (i >= m_AreaItems.Count)
            {
                // A new chapter control joins the grid at unit scale and is wired once to
                // OnChapterClick; reused controls keep that listener.
                UI_AreaShow area = Instantiate(AreaPrefab);
                area.name = AreaPrefab.name + "_" + i;
                AreaGrid.AddChild(area.transform);
                area.transform.localScale = Vector3.one;
                UIEventListener.Get(area.gameObject).onClick = OnChapterClick;
                m_AreaItems.Add(area);
            }
            m_AreaItems[i].Init(maps[i]);
        }
        // Runs after every Init so the grid lays out the final set of children.
        AreaGrid.Reposition();
    }

    public void ShowPage(ChapterLocaldata data)
    {
        MapData map = data.MapData;
        ChapterNameLabel.text = map != null ? map.Des : string.Empty;
        // A null map gives count 0, so every level control is hidden and the name label is empty.
        int count = map != null ? map.Chapters.Count : 0;
        for (int i = 0; i < count; ++i)
        {
            if (i >= m_LevelItems.Count)
            {
                UI_ChapterShow item = Instantiate(LevelItemPrefab);
                item.name = LevelItemPrefab.name + "_" + i;
                // Parented under LevelRoot without a layout component, so nothing here repositions
                // the level controls.
                item.transform.parent = LevelRoot;
                item.transform.localScale = Vector3.one;
                UIEventListener.Get(item.gameObject).onClick = OnLevelClick;
                m_LevelItems.Add(item);
            }
            // Each control gets its own chapter entry, plus the online map data that all of them
            // share.
            m_LevelItems[i].Init(map.Chapters[i], data.OnLineMapData);
        }
        // Hides controls left from a longer map; for example, 8 kept controls after a map of 5
        // chapters hides indices 5 to 7.
        for (int i = count; i < m_LevelItems.Count; ++i)
        {
            m_LevelItems[i].gameObject.SetActive(false);
        }
        // The mark is hidden on each page change; SetMaxLevelEffectPos shows it again when the
        // furthest level is on this page.
        MaxLevelEffect.SetActive(false);
        gameObject.SetActive(true);
    }

    public UI_ChapterShow GetLevelItemById(int levelId)
    {
        // Only active controls count, so hidden leftovers from a longer map are never returned.
        // LevelId 0 never matches, so a call with 0 returns null.
        return m_LevelItems.Find(m => m.gameObject.activeSelf && m.LevelId == levelId && m.LevelId != 0);
    }

    public UI_ChapterShow GetFirstLevelItem()
    {
        // Takes the first match in list order, that is the lowest chapter index that is active
        // with a nonzero LevelId; returns null when there is none.
        return m_LevelItems.Find(m => m.gameObject.activeSelf && m.LevelId != 0);
    }

    public void RegDifficultySwitchAction(Func<EDifficulty, bool> switchAction)
    {
        m_DifficultySwitch = switchAction;
    }

    public void HideChapterSelect(Action onHidden)
    {
        ChapterSelect.SetActive(false);
        if (onHidden != null)
        {
            onHidden();
        }
    }

    /// <summary>
    /// The effect marks the furthest level reached when it is on this page.
    /// </summary>
    public void SetMaxLevelEffectPos(int index, int levelId)
    {
        UI_ChapterShow item = GetLevelItemById(levelId);
        MaxLevelEffect.SetActive(item != null);
        if (item != null)
        {
            // The world position is copied, so the mark lands on the control even though the two
            // have different parents.
            MaxLevelEffect.transform.position = item.transform.position;
        }
    }

    public void OnColthesCollectEventClick()
    {
        SuitView.ShowView();
    }

    public void ShowModelSuit()
    {
        SuitView.ShowModelSuit();
    }

    public void OnRelease()
    {
        // Closes the suit collection only when it exists and is showing, so releasing the map
        // while it is closed does nothing.
        if (SuitCollectShow.Instance != null && SuitCollectShow.Instance.IsShowSuit)
        {
            SuitCollectShow.Instance.OnClickClose();
        }
    }

    private void OnLevelClick(GameObject go)
    {
        if (LevelItemClickEvent != null)
        {
            LevelItemClickEvent(go);
        }
    }

    private void OnChapterClick(GameObject go)
    {
        if (ChapterItemClickEvent != null)
        {
            ChapterItemClickEvent(go);
        }
    }

    public void OnClickBack() { GlobalFunc.InvokeDelegate(BackClickAction); }
    public void OnClickChapterSelect() { ChapterSelect.SetActive(true); }
    /// <summary>
    /// Sends the chapter click handler a null object instead of hiding the panel here, so that
    /// handler has to accept null.
    /// </summary>
    public void OnClickCloseChapterSelect() { OnChapterClick(null); }
    public void OnClickNormal() { SwitchDifficulty(EDifficulty.Normal); }
    /// <summary>
    /// The princess button selects EDifficulty.High.
    /// </summary>
    public void OnClickPrincess() { SwitchDifficulty(EDifficulty.High); }

    private void SwitchDifficulty(EDifficulty difficulty)
    {
        if (m_DifficultySwitch != null)
        {
            m_DifficultySwitch(difficulty);
        }
    }
}
