/*
 * Imported list of level progress entries, reached through a static Instance that is set in Awake
 * and cleared in OnDestroy; a lookup by id returns null when the id is absent.
 */
using System.Collections.Generic;

public class LevelProgressDB : AutoImportDatabase
{
	public static LevelProgressDB Instance;
	[DbFieldAttribute(DbFieldType.List)]
	public List<LevelProgress> list = new List<LevelProgress>();

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}

	public LevelProgress GetLevelProgressById(int id)
	{
		LevelProgress data = list.Find(m => m.Id == id);
		return data;
	}
}
