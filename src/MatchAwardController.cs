/*
 * Builds and shows the match award list. CombinationAwardData reads texts from GameConstDB and
 * assembles one flat list: a rank header, the rank awards, a title header, and then one row per
 * title built from its name, star count and its gold, diamond and PK rewards. Show fills the intro
 * label and lays the rows onto the grid. It reuses cached row prefabs and loads new ones only when
 * the list outgrows the cache, then opens the panel with a tween. OnScreenClick closes it, and
 * OnDestroy unloads the recorded prefabs.
 */
using System;
using UnityEngine;
using Protocols;
using System.Collections.Generic;

public class MatchAwardController : MonoBehaviour
{
    public string RankAwardText;
    public string TitleAwardText;

    public UILabel Introduce;

    /// <summary>
    /// The suffix appended after each title's star count, set from constants in Show and in
    /// CombinationAwardData.
    /// </summary>
    private string STAR;

    public UIGrid Grid;

    public string TemplateName = "Template_RankAwardItem";

    public string IntroduceText = "比赛胜利可获得100枚时尚星，失败可获75枚时尚星。每周一5：00对赛季进行积分结算，结算后段位将自动下降一级，并发送奖励至邮箱（参加过该赛季比赛才有奖励），记得每周都来哦~";

    private List<MatchRankAwardShow> cacheObjs = new List<MatchRankAwardShow>();
    /// <summary>
    /// Records each prefab name loaded here so OnDestroy can release them.
    /// </summary>
    AssetNameCache assetCache = new AssetNameCache();
    void OnDestroy()
    {
        assetCache.UnloadAll();
    }

    List<RankAwardData> CombinationAwardData()
    {
        // Each constant replaces its field only when the key is found; when present, STAR
        // overrides the MatchStar value that Show set just before.
        if (GameConstDB.Instance.GetConstByKey("STAR") != null)
        {
            STAR = GameConstDB.Instance.GetConstByKey("STAR");
        }

        if (GameConstDB.Instance.GetConstByKey("RankAwardText") != null)
        {
            // The text is rebuilt from the constant rather than from the field, so [END] is not
            // doubled; if the key is missing, the field keeps the bare [END] that Show left.
            RankAwardText = GameConstDB.Instance.GetConstByKey("RankAwardText") + "[END]";
        }

        if (GameConstDB.Instance.GetConstByKey("TitleAwardText") != null)
        {
            TitleAwardText = GameConstDB.Instance.GetConstByKey("TitleAwardText") + "[END]";
        }

        List<RankAwardData> allDatas = new List<RankAwardData>();

        //添加排行榜标题
        allDatas.Add(new RankAwardData { Title = RankAwardText });

        //添加排行榜
        MatchRankAwardDB matchRankDB = DatabaseMgr.GetGameDB<MatchRankAwardDB>();
        if (matchRankDB != null)
        {
            allDatas.AddRange(matchRankDB.Awards);
        }

        //添加称号标题
        allDatas.Add(new RankAwardData { Title = TitleAwardText });

        //添加称号
        MatchTitleDB titleDB = DatabaseMgr.GetGameDB<MatchTitleDB>();
        if (titleDB != null)
        {
            foreach (MatchTitleData data in titleDB.Titles)
            {
                RankAwardData awardData = new RankAwardData();

                // E.g. a title named Silver with Star 3 gives Silver3 followed by the STAR text.
                awardData.Title = string.Format("{0}{1}{2}", data.Name, data.Star, STAR);
                awardData.Gold = data.Gold;
                awardData.Diamond = data.Diamond;
                awardData.PKCoin = data.PkPoint;

                allDatas.Add(awardData);
            }
        }

        return allDatas;
    }

    public void Show()
    {
        RankAwardText = GameConstDB.Instance.GetConstByKey("RankAwardText") +"[END]";
        TitleAwardText = GameConstDB.Instance.GetConstByKey("TitleAwardText") +"[END]";
        STAR = GameConstDB.Instance.GetConstByKey("MatchStar");
        List<RankAwardData> datas = CombinationAwardData();

        if (datas != null)
        {
            if (GameConstDB.Instance.GetConstByKey("IntroduceText") != null)
            {
                IntroduceText = GameConstDB.Instance.GetConstByKey("IntroduceText");
            }

            if (Introduce)
            {
                Introduce.text = IntroduceText;
            }

            // Every cached row is hidden first, so rows beyond the new list's length stay hidden.
            foreach (MatchRankAwardShow child in cacheObjs)
            {
                child.gameObject.SetActive(false);
            }

            for (int i = 0; i < datas.Count; i++)
            {
                MatchRankAwardShow item = null;
                // Row i reuses cache slot i, and a new prefab is loaded only when the list is
                // longer than the cache.
                if (i < cacheObjs.Count)
                {
                    item = cacheObjs[i];
                }
                else
                {
                    item = ResourceMgr.LoadAsset<MatchRankAwardShow>(AssetManage.AssetType.Prefab, TemplateName);
                    assetCache.Cache(AssetManage.AssetType.Prefab, TemplateName);
                    if (item != null)
                    {
                        cacheObjs.Add(item);
                    }
                    else
                    {
                        Logger.LogError("Load prefab failed . name is : " + TemplateName);
                    }
                }

                if (item != null && Grid)
                {
                    // AddChild puts the row under the grid, and ResetTransform then clears the
                    // position and scale it carried over.
                    Grid.AddChild(item.transform);

                    //重置位置和缩放比例
                    GlobalFunc.ResetTransform(item.transform);

                    item.Show(datas[i]);
                }
            }

            TweenControlTips.ShowTweenControl(this.gameObject);

            // Reposition runs once, after every row is filled.
            if (Grid)
                Grid.Reposition();
        }
    }

    public void OnScreenClick()
    {
        TweenControlTips.HideTweenControl(this.gameObject);
    }
}
