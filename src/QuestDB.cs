/*
 * Holds the imported timed quest rows in a serialized private list exposed through QuestItemList,
 * whose setter swaps in a whole new list. A static instance is set in Awake and cleared in
 * OnDestroy.
 */
#region using

using System.Collections.Generic;
using Protocols;
using UnityEngine;


#endregion


/// <summary>
/// 限时任务的配置文件
/// </summary>
public class QuestDB : AutoImportDatabase
{
    public static QuestDB instance;

    [SerializeField]
    [DbField(DbFieldType.List)]
    private List<QuestData> m_QuestItemList = new List<QuestData>();


    public QuestDB()
    {
    }

    public List<QuestData> QuestItemList
    {
        get { return m_QuestItemList; }
        set { m_QuestItemList = value; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
