/*
 * Lists every date scenario from the table and looks scenarios up by scenario id, or by area and
 * boyfriend together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dating scenarios of each area and boyfriend.
/// </summary>
public class DateScenarioDB : SingletonVirtualDataBase<DateScenarioDB>
{
    [DbField(DbFieldType.List)]
    public List<DateScenarioData> Scenarios = new List<DateScenarioData>();

    public DateScenarioData GetScenarioData(int scenarioId)
    {
        return Scenarios.Find(m => m.ScenarioId == scenarioId);
    }

    public List<DateScenarioData> GetScenarioDatas(int areaId, int boyfriendId)
    {
        // FindAll returns an empty list, not null, when nothing matches.
        return Scenarios.FindAll(m => m.AreaId == areaId && m.BoyFriendId == boyfriendId);
    }
}
