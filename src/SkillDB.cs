using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能表: one row per skill level; nextLevelID is the row of the next level (0 at the top).
/// </summary>
public class SkillDB : SingletonVirtualDataBase<SkillDB>
{
    [DbField(DbFieldType.List)]
    public List<SkillItemdata> Skills = new List<SkillItemdata>();

    public SkillItemdata getSkillItemById(int id)
    {
        return Skills.Find(m => m.Id == id);
    }
}

[Serializable]
public class SkillItemdata : iData
{
    public int Id;
    public string Name;
    public string Desc;
    public string Icon;
    public int level;
    public int NeedPlayerLevel;
    public float cooldownTime;
    public int nextLevelID;
    public string NextSkillDes;
    public bool ifunlock;
    /// <summary>
    /// 2: the upgrade costs skillCount of item upgradeProps.
    /// </summary>
    public int upgradeCondition;
    public int upgradeProps;
    public int skillCount;
}
