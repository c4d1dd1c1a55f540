/*
 * Lists the achievements of one classify, one unlock grade at a time. The player pages through the
 * distinct grades with the previous and next buttons, and a grade above the player's level can be
 * shown but not entered. A sorted list of grades and a per-grade count of reached achievements
 * drive the starting page, the page signs and the button sprites. Init must run before a page is
 * shown: it builds the grade list and then counts reached achievements over it, so the counts
 * depend on that order. Item controls are loaded from a prefab once and pooled, and the loaded
 * asset is unloaded when this object is destroyed.
 */
using System;
using System.Collections.Generic;
using Protocols;
using System.Linq;
using UnityEngine;

public class ClassifyDetailController : MonoBehaviour
{
    public UISprite Title;
    public UIGrid ItemGrid;
    public UISprite Prev;
    public UISprite Next;

    public GameObject PrevSign;
    public GameObject NextSign;

    public string TemplateName = "Template_AchiItem";

    //show level
    public UILabel LevelTitle;

    public string PageDefaultSprite;
    public string PageDisableSprite;

    private AchiClassify curClassify;
    /// <summary>
    /// Pool of item controls; index i of a page reuses entry i, and new entries are loaded only
    /// when a page has more rows than the pool.
    /// </summary>
    private List<AchievementItem> cacheObjes = new List<AchievementItem>();
    private AchievementDB database;
    /// <summary>
    /// Distinct unlock grades of the current classify in ascending order; curLevelIndex indexes
    /// this list.
    /// </summary>
    private List<int> unlockLevels = new List<int>();
    private int curLevelIndex;
    private AchievementItem curSelectItem;
    private List<Protocols.AchievementInfo> achiDatas;
    /// <summary>
    /// Unlock grade to the number of reached achievements in the classify at that grade; grades
    /// with no such achievements have no key.
    /// </summary>
    private Dictionary<int, int> levelStates = new Dictionary<int, int>();
    private AssetNameCache assetCache = new AssetNameCache();

    public void ShowNearLevelAchievement(AchiClassify classify, List<Protocols.AchievementInfo> achiDatas)
    {
        Init(classify, achiDatas);
        curLevelIndex = 0;

        SetShowLevelIndex();

        if (unlockLevels.Count != 0)
        {
            Show(unlockLevels[curLevelIndex]);
        }
    }

    private void Init(AchiClassify classify, List<Protocols.AchievementInfo> achiDatas)
    {
        curClassify = classify;
        this.achiDatas = achiDatas;
        database = DatabaseMgr.GetGameDB<AchievementDB>(true);
        GetUnlockLevels(curClassify);
        AddLevelState(curClassify);
    }

    public void ShowSpecialAchievement(AchievementData data, List< Protocols.AchievementInfo> achiDatas)
    {
        Init(data.Classify, achiDatas);

        // GetIndexByLevel falls back to index 0 when the achievement's grade is not in the list,
        // while Show still uses the achievement's own grade.
        curLevelIndex = GetIndexByLevel(data.UnlockGrade);

        Show(data.UnlockGrade);

        AddSelectedMask(data);
    }

    private void AddSelectedMask(AchievementData data)
    {
        //make item is selected
        foreach (Transform child in ItemGrid.GetChildList())
        {
            AchievementItem item = child.GetComponent<AchievementItem>();

            // This only finds items that Show placed in the grid, so it has to run after Show.
            if (item.AchiId == data.Id)
            {
                item.ShowSelectedMask();
            }
        }
    }

    private int GetIndexByLevel(int level)
    {
        for (int i = 0; i < unlockLevels.Count; i++)
        {
            if (unlockLevels[i] == level)
            {
                return i;
            }
        }

        return 0;
    }

    private void AddLevelState(AchiClassify classify)
    {
        levelStates.Clear();

        foreach (var level in unlockLevels)
        {
            foreach (var item in achiDatas)
            {
                if (item.UnlockGrade == level)
                {
                    // Only achievements in state Reached that belong to this classify are counted.
                    if (CheckReached(classify, item))
                    {

                        if (levelStates.ContainsKey(level))
                        {
                            levelStates[level]++;
                        }
                        else
                        {
                            levelStates[level] = 1;
                        }
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Decrements the count for the achievement's grade and removes the key at zero, so
    /// CheckReschedAtLevel then reports false for that grade.
    /// </summary>
    public void RemoveLevelState(int id)
    {
        var data = AchievementDB.Instance.GetAchievement(id);
        if (data != null)
        {
            int level = data.UnlockGrade;
            if (levelStates.ContainsKey(level))
            {
                levelStates[level]--;

                if (levelStates[level] == 0)
                {
                    levelStates.Remove(level);
                }
            }
        }
    }

    void UpdatePageSign()
    {
        // A sign is only changed when the neighbouring grade exists; otherwise it keeps its
        // previous state.
        if (curLevelIndex - 1 >= 0 && PrevSign)
        {
            PrevSign.SetActive(CheckReschedAtLevel(unlockLevels[curLevelIndex - 1]));
        }

        if (curLevelIndex + 1 < unlockLevels.Count && NextSign)
        {
            NextSign.SetActive(CheckReschedAtLevel(unlockLevels[curLevelIndex + 1]));
        }
    }

    private bool CheckReached(AchiClassify classify, Protocols.AchievementInfo info)
    {
        var data = AchievementDB.Instance.GetAchievement(info.Id);
        if ( data != null
            && data.Classify == classify
            && info.State == AchieveState.Reached)
        {
            return true;

        }

        return false;
    }

    private bool CheckReschedAtLevel(int level)
    {
        if (levelStates.ContainsKey(level) && levelStates[level] > 0)
        {
            return true;
        }

        return false;
    }

    private int GetShowLevel(int level)
    {
        if (curLevelIndex < unlockLevels.Count)
        {
            if (CheckReschedAtLevel(unlockLevels[curLevelIndex]))
            {
                return unlockLevels[curLevelIndex];
            }
            else if (curLevelIndex - 1 >= 0)
            {
                CheckReschedAtLevel(unlockLevels[curLevelIndex - 1]);
            }
        }

        return 1;
    }

    /// <summary>
    /// Collects each grade once and sorts ascending; for example, grades 10, 5, 10, 20 give [5, 10,
    /// 20].
    /// </summary>
    private void GetUnlockLevels(AchiClassify classify)
    {
        var list = database.GetAchievementByClassify(classify);

        unlockLevels.Clear();

        foreach (var item in list)
        {
            if (unlockLevels.Contains(item.UnlockGrade))
            {
                continue;
            }
            else 
            {
                unlockLevels.Add(item.UnlockGrade);
            }
        }

        unlockLevels.Sort((x, y) =>
            {
                return x - y;
            });
    }

    public void UpdateList()
    {
        // Expects curLevelIndex to be a valid index, which needs a non-empty grade list.
        Show(unlockLevels[curLevelIndex]);
    }

    void OnDestroy()
    {
        assetCache.UnloadAll();
    }

    public void Show(int level)
    {
        if (achiDatas == null)
        {
            return;
        }

        // Every pooled item is hidden first, so rows from a longer previous page do not stay
        // visible.
        foreach (var item in cacheObjes)
        {
            item.gameObject.SetActive(false);
        }

        if (Title)
        {
            Title.spriteName = curClassify.ToString();
        }

        // Rows are filled only when the player's level reaches the grade; a higher grade shows an
        // empty list.
        bool isLevelOpen = GameMainController.Instance.MainActorAttr.Level >= level;

        if (LevelTitle)
        {
            LevelTitle.gameObject.SetActive(isLevelOpen);
            LevelTitle.text = level + GameConstDB.Instance.GetConstByKey("START_OPEN");
        }

        if (isLevelOpen)
        {
            var filterDatas = GetAchievementByLevel(achiDatas, curClassify, level);

            if (filterDatas != null)
            {
                //sort by state
                filterDatas.Sort(SortItem);
                AchievementItem itemObj = null;

                for (int i = 0; i < filterDatas.Count; i++)
                {
                    if (i < cacheObjes.Count)
                    {
                        itemObj = cacheObjes[i];

                    }
                    else
                    {
                        itemObj = ResourceMgr.LoadAsset<AchievementItem>(AssetManage.AssetType.Prefab, TemplateName);
                        // The prefab name is recorded so OnDestroy can unload it through
                        // assetCache.
                        assetCache.Cache(AssetManage.AssetType.Prefab, TemplateName);

                        if (itemObj != null)
                        {
                            if (itemObj.Award != null && itemObj.Award.Icon != null)
                            {
                                itemObj.Award.SetDefaultAtlas(itemObj.Award.Icon.atlas);
                            }

                            cacheObjes.Add(itemObj);
                        }
                    }

                    if (ItemGrid)
                    {
                        ItemGrid.AddChild(itemObj.transform);
                        GlobalFunc.ResetTransform(itemObj.transform);

                        var data = database.GetAchievement(filterDatas[i].Id);
                        if (data != null)
                        {
                            itemObj.Show(data, filterDatas[i], SetSelected);
                        }
                        else
                        {
                            Logger.LogError("[Achievement] achievement data not found the id is " + filterDatas[i].Id);
                        }
                    }
                }
            }
        }

        gameObject.SetActive(true);

        if (ItemGrid)
        {
            // The scroll view and grid are reset after the object is activated and the rows are
            // added, so the layout uses the new children.
            ItemGrid.GetComponentInParent<UIScrollView>().ResetPosition();

            ItemGrid.Reposition();
        }

        UpdatePageBtns();

        UpdatePageSign();
    }

    /// <summary>
    /// Achievements whose data is missing are logged and left out, and a null input gives an empty
    /// list.
    /// </summary>
    private List<Protocols.AchievementInfo> GetAchievementByLevel(List<Protocols.AchievementInfo> achiDatas, AchiClassify classify, int level)
    {
        var list = new List<Protocols.AchievementInfo>();
        
        if (achiDatas != null)
        {
            if (database!= null)
            {
                foreach (var item in achiDatas)
                {
                    var data = database.GetAchievement(item.Id);
                    if (data != null)
                    {
                        if (data.Classify == classify && data.UnlockGrade == level)
                        {
                            list.Add(item);
                        }
                    }
                    else
                    {
                        Logger.LogError("[Achievement] AchievementData not found the id is " + item.Id);
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Reached achievements come first, then Finished, each group by ascending Id, and the rest
    /// compare equal. For example, Reached 7, Finished 3 and Reached 2 sort as 2, 7, 3.
    /// </summary>
    private int SortItem(Protocols.AchievementInfo x, Protocols.AchievementInfo y)
    {
        int sortResult = 0;

        if (x.State == AchieveState.Reached)
        {
            if (y.State == AchieveState.Reached)
            {
                sortResult = x.Id - y.Id;
            }
            else
            {
                sortResult = -1;
            }
        }
        else if (y.State == AchieveState.Reached)
        {
            sortResult = 1;
        }
        else
        {
            sortResult = 0;
        }

        if (sortResult !=0)
        {
            return sortResult;
        }

        if (x.State == AchieveState.Finished)
        {
            if (y.State == AchieveState.Finished)
            {
                sortResult = x.Id - y.Id;
            }
            else
            {
                sortResult = -1;
            }
        }
        else if (y.State == AchieveState.Finished)
        {
            sortResult = 1;
        }
        else
        {
            sortResult = 0;
        }


        return sortResult;
    }

    private void SetSelected(AchievementItem item)
    {
        curSelectItem = item;
    }

    public void UpdateAwardState(int achiId)
    {
        RemoveLevelState(achiId);
    }

    /// <summary>
    /// Picks the starting page from the player's level and the reached counts. When the player is
    /// at or above the top grade, the highest grade with a reached achievement wins, or else the
    /// top grade. Otherwise, at the first grade above the player, it searches that grade and the
    /// ones below it for a reached achievement, and falls back to the grade just below. For grades
    /// [5, 10, 20] and player level 12 with nothing reached, that is index 1.
    /// </summary>
    private void SetShowLevelIndex()
    {
        if (unlockLevels.Count == 0)
        {
            return;
        }

        int playerLevel = GameMainController.Instance.MainActorAttr.Level;

        if (playerLevel >= unlockLevels[unlockLevels.Count - 1])
        {
            for (int i = unlockLevels.Count - 1; i >= 0; i--)
            {
                if (CheckReschedAtLevel(unlockLevels[i]))
                {
                    curLevelIndex = i;
                    return;
                }
            }

            curLevelIndex = unlockLevels.Count - 1;
        }
        else
        {
            for (int i = 0; i < unlockLevels.Count; i++)
            {
                if (playerLevel < unlockLevels[i])
                {
                    for (int j = i; j >= 0; j--)
                    {
                        if (CheckReschedAtLevel(unlockLevels[j]))
                        {
                            curLevelIndex = j;
                            return;
                        }
                    }

                    // At i == 0, meaning the player is below the lowest grade, nothing is set here
                    // and the loop moves on. The next grade's pass then ends at index 0.
                    if (i > 0)
                    {
                        curLevelIndex = i - 1;
                        return;
                    }
                }
            }
        }
    }

    public void OnPrevClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);

        curLevelIndex--;

        // Already at the first page: the index is clamped and the page is not redrawn.
        if (curLevelIndex < 0)
        {
            curLevelIndex = 0;
        }
        else
        {
            UpdateList();
        }
    }

    public void OnNextClick()
    {
        curLevelIndex++;

        // Stepping past the last grade clamps back and shows the tip with the last grade.
        if (curLevelIndex >= unlockLevels.Count)
        {
            curLevelIndex = unlockLevels.Count - 1;

            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("NEXT_TIPS"), unlockLevels[curLevelIndex]));
        }
        else if (GameMainController.Instance.MainActorAttr.Level < unlockLevels[curLevelIndex])
        {
            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("NEXT_TIPS"), unlockLevels[curLevelIndex]));
            curLevelIndex--;
        }
        else
        {
            UpdateList();
        }
    }

    private void UpdatePageBtns()
    {
        if (Prev && Next)
        {
            Prev.spriteName = PageDefaultSprite;
            Prev.gameObject.SetActive(true);

            Next.spriteName = PageDefaultSprite;
            Next.gameObject.SetActive(true);

            // With no grades both buttons stay visible with the default sprite. Otherwise Prev is
            // hidden on the first page and Next on the last.
            if (unlockLevels.Count != 0)
            {
                Prev.gameObject.SetActive(curLevelIndex != 0);

                if (curLevelIndex + 1 < unlockLevels.Count)
                {
                    int playerLevel = GameMainController.Instance.MainActorAttr.Level;
                    int nextLevel = unlockLevels[curLevelIndex + 1];

                    if (playerLevel < nextLevel)
                    {
                        // Next stays clickable with the disable sprite; OnNextClick refuses the
                        // move and shows the tip.
                        Next.spriteName = PageDisableSprite;
                    }
                }
                else
                {
                    Next.gameObject.SetActive(false);
                }
            }
        }
    }
}
