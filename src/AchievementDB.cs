/*
 * Client table of achievements and categories, searched with linear List lookups. Instance is set
 * in Awake, so the static is usable only after a component has awoken, and a later Awake replaces
 * it. Find returns null for a missing id, and FindAll returns an empty list.
 */
using System.Collections.Generic;

/// <summary>
/// 成就系统数据库(client)
/// </summary>
public class AchievementDB : AutoImportDatabase
{
    public static AchievementDB Instance;

    [DbField(DbFieldType.List)]
    public List<AchievementData> Achievements = new List<AchievementData>();
    public List<AchievementClassifyData> Classifys = new List<AchievementClassifyData>();

    void Awake()
    {
        Instance = this;
    }

    public AchievementClassifyData GetClassifyData(AchiClassify classify)
    {
        return Classifys.Find(m => m.Classify == classify);
    }

    public AchievementData GetAchievement(int id)
    {
        return Achievements.Find(m => m.Id == id);
    }

    public List<AchievementData> GetAchievementByClassify(AchiClassify classify)
    {
        return Achievements.FindAll(m => m.Classify == classify);
    }

    public List<AchievementData> GetAchievementByLevel(AchiClassify classify, int level)
    {
        return Achievements.FindAll(m => m.Classify == classify && m.UnlockGrade == level);
    }

    /// <summary>
    /// Returns true only when the id exists in the table and its category matches. An unknown id
    /// gives false.
    /// </summary>
    public bool CheckTheSameClassify(AchiClassify classify, int id)
    {
        AchievementData achiData = GetAchievement(id);
        if (achiData != null && achiData.Classify == classify)
        {
            return true;
        }
        return false;
    }
}
