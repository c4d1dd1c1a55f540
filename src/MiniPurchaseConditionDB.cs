/*
 * Decides whether to show the mini-recharge offer for an activity, using condition rows keyed by
 * ActivityId. A row lists player grades and level ids as ';'-separated text. The grade check runs
 * first; if it fails, the level check looks for a newly recorded level matching the given
 * difficulty and chapter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MiniPurchaseConditionDB : SingletonVirtualDataBase<MiniPurchaseConditionDB>
{

    [SerializeField, DbField(DbFieldType.List)]
    private List<MiniPurchaseEditorConditionData> conditionDatas = new List<MiniPurchaseEditorConditionData>();

    [Serializable]
    public class MiniPurchaseEditorConditionData
    {
        public int ActivityId;
        public string Grades;
        public string Levels;
    }
    public bool CheckIsShowMiniRecharge(int activityId, int difficulty, int mapId)
    {
        MiniPurchaseEditorConditionData data =
           conditionDatas.Find(m => m.ActivityId == activityId);
        // An activity with no condition row never shows.
        if (data == null)
            return false;
        int[] grades = GlobalFunc.GetDatasFromSemicolonStr<int>
            (data.Grades, StringSplitOptions.None, ';');
        if (IsShowInGrade(grades))
            return true;

        int[] levels = GlobalFunc.GetDatasFromSemicolonStr<int>
           (data.Levels, StringSplitOptions.None, ';');
        return IsInLevels(levels, difficulty, mapId);
    }
    private bool IsShowInGrade(int[] grades)
    {
        // The grade list only applies when the "MiniPurchase" upgrade state is set; then the
        // player's current level must appear in it.
        bool isUpGrade = GameMainController.Instance.GetUpGradeState("MiniPurchase");

        if (isUpGrade)
        {
            int nowGrde = GameMainController.Instance.MainActorAttr.Level;
            return Array.Exists(grades,
                i => i == nowGrde);
        }
        return false;
    }

    private bool IsInLevels(int[] levels, int difficulty, int mapId)
    {

        var nowNewLevelIds = GlobalNetworkDB.Instance.NewLevelIds;
        if (nowNewLevelIds != null)
        {
            for (int i = 0; i < nowNewLevelIds.Count; i++)
            {
                if (Array.Exists(levels, m => m == nowNewLevelIds[i]))
                {
                    LevelData data = LevelDB.Instance.GetLevelById(nowNewLevelIds[i]);
                    if (data != null && data.Difficulties == difficulty && data.ChapterId == mapId)
                    {
                        // The matching id is removed from the shared NewLevelIds list, so each new
                        // level triggers the offer at most once. The method returns right after
                        // the removal, so the shifted indexes are never read.
                        nowNewLevelIds.Remove(nowNewLevelIds[i]);
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
