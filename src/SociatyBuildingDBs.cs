using System.Collections.Generic;
using Otome.SocialDatas;
using UnityEngine;

/// <summary>
/// The goddess statue of the guild, per level.
/// </summary>
public class SociatyGoddessBuildingDB : SingletonVirtualDataBase<SociatyGoddessBuildingDB>
{
    [DbField(DbFieldType.List)]
    public List<GoddessBuildingData> BuildingDatas = new List<GoddessBuildingData>();

    public GoddessBuildingData GetGoddessBuildingDataById(int level)
    {
        return BuildingDatas.Find(m => m.Level == level);
    }
}

/// <summary>
/// The guild mall building, per level.
/// </summary>
public class SociatyMallBuildingGradeInfoDB : SingletonVirtualDataBase<SociatyMallBuildingGradeInfoDB>
{
    [DbField(DbFieldType.List)]
    public List<MallBuildingData> BuildingDatas = new List<MallBuildingData>();

    public MallBuildingData GetMallBuildingGradeInfoByGrade(int grade)
    {
        return BuildingDatas.Find(m => m.Level == grade);
    }
}
