/*
 * One timed quest row. Each private serialized field is bound to a named column through DataField
 * and wrapped by a plain property. ImportData can instead fill the fields from consecutive CSV
 * columns.
 */
using Protocols;
using UnityEngine;

/// <summary>
///  限时任务的数据
/// </summary>
[System.Serializable]
public class QuestData : iData
{
    [SerializeField]
    [DataField(DataFieldType.Read, FieldName = "Id")]
    private int m_id;

    [SerializeField]
    [DataField(DataFieldType.Read, FieldName = "Name")]
    private string m_name;

    [DataField(DataFieldType.Read, FieldName = "Desc")]
    [SerializeField]
    private string m_desc;

    [SerializeField]
    [DataField(DataFieldType.Read, FieldName = "ReachItem")]
    private string m_reachItem;

    [DataField(DataFieldType.Read, FieldName = "RewardType")]
    [SerializeField]
    private int m_rewardType;

    [SerializeField]
    [DataField(DataFieldType.Read, FieldName = "RewardCount")]
    private int m_rewardCount;

    [DataField(DataFieldType.Read, FieldName = "RewardItem")]
    [SerializeField]
    private int m_rewardItem;

    /// <summary>
    /// The "Scene" column feeds m_gotoScene, which is exposed as GotoScene.
    /// </summary>
    [DataField(DataFieldType.Read, FieldName = "Scene")]
    [SerializeField]
    private string m_gotoScene;


    public string Name
    {
        get { return m_name; }
        set { m_name = value; }
    }

    public string Desc
    {
        get { return m_desc; }
        set { m_desc = value; }
    }

    public string ReachItem
    {
        get { return m_reachItem; }
        set { m_reachItem = value; }
    }

    /// <summary>
    /// RewardType is kept as a raw int, not converted to an enum.
    /// </summary>
    public int RewardType
    {
        get { return m_rewardType; }
        set { m_rewardType = value; }
    }

    public int RewardItem
    {
        get { return m_rewardItem; }
        set { m_rewardItem = value; }
    }

    public int Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public int RewardCount
    {
        get { return m_rewardCount; }
        set { m_rewardCount = value; }
    }

    public string GotoScene
    {
        get { return m_gotoScene; }
        set { m_gotoScene = value; }
    }
    
    /// <summary>
    /// Reads eight cells starting at col, in the order Id, Name, Desc, ReachItem, RewardType,
    /// RewardCount, RewardItem, Scene. It advances the caller's col past them, so a start of 1
    /// reads columns 1 to 8 and leaves col at 9 for whatever follows.
    /// </summary>
    public void ImportData(CSVReader reader, ref int col)
    {
        Id = reader.GetInt(col++);
        Name = reader.GetString(col++);
        Desc = reader.GetString(col++);
        ReachItem = reader.GetString(col++);
        RewardType = reader.GetInt(col++);
        RewardCount = reader.GetInt(col++);
        RewardItem = reader.GetInt(col++);
        GotoScene = reader.GetString(col++);
    }
    
}
