/*
 * Holds one chapter row read from CSV by ImportData and maps its scenario id to the level to play
 * for the current difficulty through LevelId.
 */
using UnityEngine;
using System;

[Serializable]
public class ChapterData
{
    public string name;
    public int scenarioId;
    public LevelCategory levelCategory;
    public int LeafMainLevelId;
    public int LeafMainPrincessLeveId;
	public int LeafChapterRoleID;  //养成场景物体关联
    public Vector3 position;
    public Vector3[] PotsItemPos = new Vector3[0];

    public void ImportData(CSVReader reader, ref int col)
    {
        // The first column is skipped: with col at 0, columns 1 to 5 are read and col ends at 6
        // for the caller.
        col++;
        name = reader.GetString(col++);
        scenarioId = reader.GetInt(col++);
        levelCategory = (LevelCategory)reader.GetInt(col++);
		LeafChapterRoleID = reader.GetInt (col++);  //养成场景物体关联
        position = reader.GetVector3(col++);
    }

    public void ExportData(CSVReader reader)
    {
    }

    public int LevelId
    {
        get
        {
            // Normal uses scenarioId directly; any other difficulty uses the PrincessLevelId of
            // the LevelDB entry for that id.
            if (GameMainController.Instance.CurScenarioDifficulty == EDifficulty.Normal)
            {
                return scenarioId;
            }
            else
            {
                return SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(scenarioId).PrincessLevelId;
            }
        }
    }
}
