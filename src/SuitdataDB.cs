/*
 * Defines clothing suits and resolves their member items. Each SuitData row imports a semicolon
 * list of item ids, and when the first SuitdataDB wakes it calls MatchItemInfos on every suit,
 * which looks the ids up in ItemDB, picks a dress or coat as the main item and sorts the items.
 * SuitdataDB also builds FittingItemInfo lists per suit and writes the rows back out as CSV.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SuitData
{
    [DataField(DataFieldType.Read, FieldName = "Id")] public int SuitId;

    public string DesSpriteName;
    public string DesMessage;

    [DataField(DataFieldType.Read, FieldName = "Name")] public string SuitName;

    public int IsPhoto;

    [HideInInspector] [DataField(DataFieldType.NotRead)] public List<ItemData> SuitItems;
    [HideInInspector] [DataField(DataFieldType.NotRead)] public ItemData MainItem;

    public List<int> SuitIds = new List<int>();

    public bool IsCustomSuit;
    public int RewardType;
    public int RewardCount;
    public int RewardItem;
    public int UnlockLevel;

    public void MatchItemInfos()
    {
        MainItem = null;
        this.SuitItems = new List<ItemData>(SuitIds.Count);
        ItemData cur = null;
        // Ids are walked from last to first, so when several are a dress or coat, the one earliest
        // in SuitIds ends up as MainItem; ids ItemDB cannot find are skipped.
        for (int i = SuitIds.Count - 1; i >= 0; i--)
        {
            cur = ItemDB.Instance.GetItemById(SuitIds[i]);
            if (cur != null)
            {
                SuitItems.Add(cur);
                if (cur.type == ItemType.Dress || cur.type == ItemType.Coat)
                {
                    MainItem = cur;

                    // The suit id is written onto the ItemData that ItemDB returned.
                    MainItem.SuitId = SuitId;
                }
            }
        }

        //名前から服の左、右、傾き度、その他部位を見つける. 
        SuitItems.Sort(delegate (ItemData id1, ItemData id2)
        {
            // Items sort by type ascending, and within one type by descending part priority, so
            // "skirt", "skirt_left" and "skirt_right" come out in that order.
            if (id1.type == id2.type)
                return GetPartPriority(id2.icoName) - GetPartPriority(id1.icoName);

            return id1.type - id2.type;
        });
    }

    private int GetPartPriority(string resName)
    {
        if (string.IsNullOrEmpty(resName))
            return 0;

        // "left" is tested first, so a name containing both words counts as left.
        if (resName.Contains("left"))
            return 2;

        if (resName.Contains("right"))
            return 1;

        return 3;
    }

    public void CustomImport(Dictionary<string, string> rawData)
    {
        string strItems = rawData["Items"];
        int[] datas = GlobalFunc.GetDatasFromSemicolonStr<int>(strItems);

        // The ids keep the order they have in the Items column.
        SuitIds = new List<int>(System.Linq.Enumerable.Cast<int>(datas));
    }

    public void ExportData(CSVReader reader)
    {
        reader.AddColumn(SuitId);
        reader.AddColumn(DesSpriteName, true);
        reader.AddColumn(DesMessage, true);
        reader.AddColumn(SuitName, true);
        reader.AddColumn(IsPhoto);

        var subIds = new List<string>();
        foreach (var id in SuitIds)
        {
            subIds.Add(id.ToString());
        }

        // Ids are joined with semicolons, the form CustomImport reads back.
        reader.AddColumn(string.Join(";", subIds.ToArray()), true);
    }
}

public class SuitdataDB : AutoImportDatabase
{
    public static SuitdataDB Instance;

    [DbField(DbFieldType.List)] [SerializeField]
    public List<SuitData> SuitDataList = new List<SuitData>();

    public SuitData GetSuitData(int suitId)
    {
        SuitData result = SuitDataList.Find(data => data.SuitId == suitId);
        if (result == null)
        {
            Logger.LogError("Can't find SuitData by id=" + suitId);
        }
        return result;
    }

    public List<FittingItemInfo> GetSuitFittingInfos(int suitId)
    {
        SuitData data = this.GetSuitData(suitId);
        if (data != null)
        {
            List<FittingItemInfo> ret = new List<FittingItemInfo>(data.SuitIds.Count);
            for (int i = 0, iMax = data.SuitIds.Count; i < iMax; ++i)
            {
                // One entry per configured id, in SuitIds order, including ids ItemDB could not
                // resolve.
                ret.Add(new FittingItemInfo(data.SuitIds[i]));
            }

            return ret;
        }

        return null;
    }

    public override void ExportData(CSVReader reader)
    {
        base.ExportData(reader);
        foreach (var suitData in SuitDataList)
        {
            suitData.ExportData(reader);
            reader.EndRow();
        }
    }

    private void Awake()
    {
        // Only the first instance keeps the role and resolves items, which needs ItemDB.Instance
        // to be set already; any later copy destroys its own GameObject.
        if (Instance == null)
        {
            Instance = this;
            for (int i = SuitDataList.Count - 1; i >= 0; i--)
            {
                if (SuitDataList[i] != null)
                {
                    SuitDataList[i].MatchItemInfos();
                }
            }
        }
        else
        {
            Destroy(this.gameObject);
        }

    }
}
