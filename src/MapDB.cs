/*
 * Map and chapter configuration. ImportData reads a CSV in which a Map row opens a new map and the
 * Chapter rows after it attach to that map; ExportData writes the same layout behind two header
 * rows. NowActiveMapDatas filters maps by a configured maximum id, and GetPreMapId follows list
 * order. CategorizeLevel splits levels by map and difficulty into the dictionary that
 * GetLevelsByMapIdAndDifficulty reads. MapData adds a server-state check of whether a map is
 * passed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class MapDB : AbsDatabase
{
	public static MapDB Instance;
	public List<MapData> ChapterMaps = new List<MapData>();

	public MapData[] NowActiveMapDatas
	{
		get
		{
			// Each map id is compared with the NowMaxMapId constant and list order is kept, so
			// maps 1, 2, 3 with a constant of 2 give maps 1 and 2; a new array is built on every
			// read.
			int nowActiveMapId = ConstValueDB.Instance.GetConstByKey ("NowMaxMapId");
			List<MapData> list = new List<MapData>();
			foreach (MapData data in ChapterMaps) {
				if (data.id <= nowActiveMapId)
					list.Add (data);
			}
			return list.ToArray ();
		}
	}
		
	public MapData GetChapterMapById(int id)
	{
		// Logs an error and returns null when no map has the id.
		MapData data = ChapterMaps.Find (m => m.id == id);
		if (data == null)
			Logger.LogError ("ChapterMap not found id is " + id);
		return data;
	}

	void Awake()
	{
		Instance = this;
	}


	public override void ImportData (CSVReader reader)
	{
        // Clearing first makes a reimport replace the maps instead of adding to them.
        ChapterMaps.Clear();
        MapData mapData = null;
		// Data starts at row 3 and column 1. A map is committed only when the next Map row or the
		// end of the data is reached, and Chapter rows before any Map row are ignored because
		// mapData is still null.
		for (int row = 3; row < reader.GetRowCount (); ++row) {
			int columnIndex = 1;
			string mapOrchapter = reader.GetString (columnIndex++);
			if (mapOrchapter == "Map") {
				if (mapData != null) {
					ChapterMaps.Add (mapData);
					mapData = null;
				}
				mapData = new MapData ();
				mapData.name = reader.GetString (columnIndex++);
				mapData.id = reader.GetInt (columnIndex++);
				// Only the first background column is read, although ExportData writes headers for
				// two.
				mapData.brackground1 = reader.GetString (columnIndex++);
			} else if (mapOrchapter == "Chapter" && mapData != null) {
				ChapterData chapter = new ChapterData ();
				chapter.name = reader.GetString (columnIndex++);
                chapter.scenarioId = reader.GetInt(columnIndex++);
				chapter.levelCategory = (LevelCategory)reader.GetInt (columnIndex++);
                chapter.LeafChapterRoleID = reader.GetInt(columnIndex++);
				// The position is read as x, y, z from three float columns after the role id, the
				// same order ExportData writes.
				chapter.position = Vector3.zero;
				chapter.position.x = reader.GetFloat (columnIndex++);
				chapter.position.y = reader.GetFloat (columnIndex++);
				chapter.position.z = reader.GetFloat (columnIndex++);
				mapData.Chapters.Add (chapter);
			}
			// MoveNext runs for every row, including rows whose first column is neither Map nor
			// Chapter.
			reader.MoveNext ();
		}
		// Commits the last map, which no later Map row would flush.
		if (mapData != null) {
			ChapterMaps.Add (mapData);
			mapData = null;
		}
	}

	public override void ExportData(CSVReader reader)
	{
		// Two header rows describe the Map and Chapter column layouts, and each EndRow closes a
		// row.
		reader.AddColumn ("Map col", true);
		reader.AddColumn ("mapname", true);
		reader.AddColumn ("# id", true);
		reader.AddColumn ("原美术背景图1", true);
		reader.AddColumn ("原美术背景图2", true);
		reader.EndRow ();

		reader.AddColumn ("Chapter col", true);
		reader.AddColumn ("#name", true);
		reader.AddColumn ("#id 101 格式", true);
		reader.AddColumn ("类别0~2 主干/分支/结局", true);
        reader.AddColumn("如果分支，所属的男主", true);
		reader.AddColumn ("pos x", true);
		reader.AddColumn ("pos y", true);
		reader.AddColumn ("pos z", true);
		reader.EndRow ();
		foreach (MapData map in ChapterMaps) {
			
			reader.AddColumn ("Map", true);
			reader.AddColumn (map.name, true);
			reader.AddColumn (map.id);
			// A null background is written as an empty string, so the column is still present.
			if (map.brackground1 != null) {
				reader.AddColumn (map.brackground1, true);
			} else {
				reader.AddColumn (string.Empty, true);
			}
			reader.EndRow ();
			foreach (ChapterData chapter in map.Chapters) {
				reader.AddColumn ("Chapter", true);
				reader.AddColumn (chapter.name, true);
				reader.AddColumn (chapter.scenarioId);
				reader.AddColumn ((int)chapter.levelCategory);
                reader.AddColumn(chapter.LeafChapterRoleID);
                reader.AddColumn (chapter.position.x);
				reader.AddColumn (chapter.position.y);
				reader.AddColumn (chapter.position.z);
				reader.EndRow ();
			}
		}
	}

	private class CategoricalLevel
	{
		/** 普通难度 */
		public List<LevelData> otomeList = new List<LevelData>();
		/** 困难难度 */
		public List<LevelData> princessList = new List<LevelData>();
	}
	/// <summary>
	/// Keyed by map id; entries exist only after CategorizeLevel has run.
	/// </summary>
	private Dictionary<int, CategoricalLevel> MapCategoricalLevel = new Dictionary<int, CategoricalLevel>();

	/**
	 * 根据地图进行对关卡进行分类 
	 * */
	private void CategorizeLevel()
	{
		for (int i = 0; i < ChapterMaps.Count; ++i)
		{
			// Dictionary.Add throws on an existing key, so this needs distinct map ids and a
			// dictionary without those keys.
			MapCategoricalLevel.Add(ChapterMaps[i].id, new CategoricalLevel());
		}

		List<LevelData> levelList = LevelDB.Instance.levels;
		for (int i = 0; i < levelList.Count; ++i)
		{
			LevelData level = levelList[i];
			if (level != null)
			{
				// The level's ChapterId is used as the map key, so it must equal some map's id or
				// the indexer throws KeyNotFoundException.
				int categoryId = level.ChapterId;
				//分离个各个难度的关卡。
				if (level.Difficulties == (int)EDifficulty.Normal)
				{
					MapCategoricalLevel[categoryId].otomeList.Add(level);
				}
				else if (level.Difficulties == (int)EDifficulty.High)
				{
					MapCategoricalLevel[categoryId].princessList.Add(level);
				}
				else
				{
					Logger.LogError("levelDB config error {0} has error Difficulty", level.Id);
				}
			}
		}
	}

	/**
	 * 根据难度、地图查找关卡
	 * */
	public List<LevelData> GetLevelsByMapIdAndDifficulty(EDifficulty diff, int mapid)
	{
		List<LevelData> list = null;
		switch (diff)
		{
			// The indexer throws for a map id that CategorizeLevel never added; difficulties other
			// than Normal and High return null.
			case EDifficulty.Normal:
				list = MapCategoricalLevel[mapid].otomeList;
				break;

			case EDifficulty.High:
				list = MapCategoricalLevel[mapid].princessList;
				break;
			
			default: list = null;
				break;
		}
		return list;
	}
	

	/// <summary>
	/// 通过地图id获取前一张地图的id
	/// </summary>
	public int GetPreMapId(int mapid)
	{
		// With ids 10, 20, 30, id 20 gives 10, id 10 gives -1, and an unknown id makes FindIndex
		// return -1, so index - 1 is negative.
		int index = ChapterMaps.FindIndex(m => m.id == mapid);
		// Returns -1 when the map is unknown or is the first in the list.
		if (index - 1 >= 0)
		{
			return ChapterMaps[index - 1].id;
		}
		return -1;
	}
	
}

[Serializable]
public class MapData
{
    public string name;
    public int id;
    public int Order;
    public int NextChapterId;
    public int BeforeChapterId;
    public string brackground1;
    public List<ChapterData> Chapters = new List<ChapterData>();

    public string Des
    {
        get
        {
            // The description text is looked up in the game constants, using the map name as the
            // key.
            return GameConstDB.Instance.GetConstByKey(name);
        }
    }

    /// <summary>
    /// Reads the server state for whichever difficulty is current. With the special check, only
    /// passed counts; otherwise any state at or above passedlevels does. With no server data the map
    /// counts as not passed.
    /// </summary>
    public bool IsMapPassed(bool isCheckSpecialCondition = false)
    {
        Protocols.OtomeMapData data;
        // TryGetValue leaves data null when the id is absent, which the check below turns into
        // false.
        GlobalNetworkDB.Instance.MapDatas.TryGetValue(id, out data);
        if (data == null)
            return false;
        Protocols.State state;
        state = GameMainController.Instance.CurScenarioDifficulty != EDifficulty.Normal ? data.PrincessState : data.MaidenState;
        if (isCheckSpecialCondition)
            return state == Protocols.State.passed;
        // Relies on the enum's integer order, so any state numbered at or above passedlevels
        // counts.
        return (int) state >= (int) Protocols.State.passedlevels;
    }

    public List<ChapterData> GetAllChapterItems()
    {
        return null;
    }

	public void ImportData(CSVReader reader)
	{
		// Reads the id and then the name, skips two string columns, and parses chapter groups from
		// the next column on.
		int columnIndex = 1;
		id = reader.GetInt (columnIndex++);
		name = reader.GetString (columnIndex++);
		reader.GetString (columnIndex++);
		reader.GetString (columnIndex++);
		ProcessChapter (reader, columnIndex);
	}
	void ProcessChapter(CSVReader reader, int col)
	{
		// Recursion stops at the end of the row or at a blank key, and a key other than chapter
		// logs an error and ends the row; ChapterData.ImportData advances col by ref, so each call
		// starts further right.
		if (col >= reader.GetColumnCount (reader.Row)) {
			return;
		}
		string validKey = reader.GetString (col);
		if (!string.IsNullOrEmpty (validKey)) {
			if (validKey == "chapter") {
				ChapterData chapter = new ChapterData ();
				chapter.ImportData (reader, ref col);
				Chapters.Add(chapter);
				if (col >= reader.GetColumnCount (reader.Row)) {
					return;
				}
				ProcessChapter (reader, col);
			} else {
				Logger.LogError ("has some invalid value !");
			}
		}
	}

	public void ExportData(CSVReader reader)
	{
		// Writes six empty quoted columns and none of the map's fields.
		reader.AddColumn (string.Empty, true);
		reader.AddColumn (string.Empty, true);
		reader.AddColumn (string.Empty, true);
		reader.AddColumn (string.Empty, true);
		reader.AddColumn (string.Empty, true);
		reader.AddColumn (string.Empty, true);
	}
}
