/*
 * Builds the achievement category grid. Show reuses pooled AchievementClassify tiles or loads new
 * ones from a prefab. Each tile gets a completion percentage and a pending-reward flag computed
 * from the network list, and clicks go back to AchievementController.ShowDetail. Loaded prefab
 * names are recorded so OnDestroy can release them together. Show sets the database field that
 * HaveReward and GetClassifyProgress read, so it must run before them.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;


/// <summary>
/// 成就系统分类控制器
/// </summary>
public class ClassifyController : MonoBehaviour
{
    public string TemplateName = "Template_AchiType";
    public UIGrid ItemGrid;

    AchievementDB database;
    AchievementController ctrl;
    /// <summary>
    /// Pool of tiles indexed in step with database.Classifys. It only grows, because tiles are
    /// added but never removed.
    /// </summary>
    List<AchievementClassify> cacheObjes = new List<AchievementClassify>();
    //使用 assetmanager 进行加载，然后记录每一次的 asset ，使用 AssetNameCache对象记录加载的assetName
    //然后在 OnDestroy 中 使用这个 AssetNameCache 进行 资源的统一释放。
    private AssetNameCache assetCache = new AssetNameCache();
    List<AchievementInfo> achiDatas;

    void OnDestroy()
    {
        assetCache.UnloadAll();
    }

    public void Show(AchievementController ctrl)
    {
        this.ctrl = ctrl;
        achiDatas = ctrl.GetAchiData;
        database = DatabaseMgr.GetGameDB<AchievementDB>(true);
        if (database != null)
        {
            // All pooled tiles are hidden first, and any beyond the current category count stay
            // hidden.
            foreach (var cache in cacheObjes)
            {
                cache.gameObject.SetActive(false);
            }

            AchievementClassify item2change = null;
            for (var i = 0; i < database.Classifys.Count; ++i)
            {
                var data = database.Classifys[i];
                if (i < cacheObjes.Count)
                {
                    item2change = cacheObjes[i];
                }
                else
                {
					//连接 AssetManager 进行资源加载
					item2change = ResourceMgr.LoadAsset<AchievementClassify>(AssetManage.AssetType.Prefab, TemplateName);
					//save the info
					assetCache.Cache(AssetManage.AssetType.Prefab, TemplateName);

                    if (item2change != null)
                    {
                        cacheObjes.Add(item2change);
                    }
                }
                if (ItemGrid)
                {
                    ItemGrid.AddChild(item2change.transform);
                    item2change.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    item2change.transform.localPosition = Vector3.zero;
                    var progress = GetClassifyProgress(data.Classify, achiDatas);
                    var haveReward = HaveReward(data.Classify, achiDatas);
                    item2change.Show(data, progress, haveReward, OnClassifyClick);
                }

            }
            gameObject.SetActive(true);
            if (ItemGrid)
            {
                ItemGrid.GetComponentInParent<UIScrollView>().ResetPosition();
                ItemGrid.Reposition();
            }
        }
        else
        {
            Logger.LogError("AchievementDB is null .");
        }
    }

    string GetClassifyProgress(AchiClassify classify, List<AchievementInfo> infos)
    {
        // allCount counts every table entry in the category, each tier included, so it matches the
        // per-tier counting below.
        int allCount = GetClassifyCount(classify), achiedCount = 0;

        foreach (var item in infos)
        {
            if (database.CheckTheSameClassify(classify, item.Id))
            {
                var data = AchievementDB.Instance.GetAchievement(item.Id);
                if (data != null)
                {
                    // A one-level achievement counts once when it is Reached or Finished.
                    if (data.AchiType == 1)
                    {
                        if (item.State == AchieveState.Finished || item.State == AchieveState.Reached)
                        {
                            achiedCount += 1;
                        }
                    }
                    else if (data.AchiType == 2)
                    {
                        if (item.State == AchieveState.Finished || item.State == AchieveState.Reached)
                        {
                            // A tiered record stands for its whole chain. If its current tier is
                            // Reached or Finished, that tier and all earlier tiers count;
                            // otherwise only the earlier tiers count, through PreId. For example,
                            // a record at tier 3 that is still Running adds 2.
                            GetReachedCount(item.Id, ref achiedCount);
                        }
                        else
                        {
                            GetReachedCount(data.PreId, ref achiedCount);
                        }
                    }
                }
            }
        }

        // This guard also avoids dividing by zero for an empty category.
        if (allCount == 0 || achiedCount == 0)
        {
            return "0%";
        }

        // The percentage is floored. For example, 2 of 3 gives 66.67, which becomes "66%".
        float value = Mathf.FloorToInt(achiedCount / (float)allCount * 100);
        return value + "%";
    }

    /// <summary>
    /// Walks PreId links backwards, adding 1 per tier including the starting id. It stops at a
    /// non-tiered entry or at PreId 0. An id with no table entry adds nothing, as happens when a
    /// first tier's PreId is passed.
    /// </summary>
    void GetReachedCount(int id, ref int count)
    {
        var achiData = AchievementDB.Instance.GetAchievement(id);
        if (achiData != null)
        {
            if (achiData.AchiType == 2 && achiData.PreId != 0)
            {
                count += 1;
                GetReachedCount(achiData.PreId, ref count);
            }
            else
            {
                count += 1;
                return;
            }
        }
    }

    private int GetClassifyCount(AchiClassify classify)
    {
        int count = 0;
        foreach (AchievementData achi in AchievementDB.Instance.Achievements)
        {
            if (achi.Classify == classify)
            {
                count++;
            }
        }
        return count;
    }

    public bool HaveReward(AchiClassify classify, List<AchievementInfo> infos)
    {
        foreach (var item in infos)
        {
            if (database.CheckTheSameClassify(classify, item.Id))
            {
                // Reached means reached but not yet claimed, and one such entry is enough to show
                // the marker.
                if (item.State == AchieveState.Reached)
                {
                    return true;
                }
            }
        }

        return false;
    }

    void OnClassifyClick(AchievementClassify obj)
    {
        if (ctrl != null)
        {
            ctrl.ShowDetail(obj.GetData);
        }
    }
}
