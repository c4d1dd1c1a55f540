/*
 * Holds purchase and free-count settings for clothes selection; only the first row is ever
 * returned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectClothesInfoDB : SingletonVirtualDataBase<SelectClothesInfoDB>
{

    [DbField(DbFieldType.List)]
    public List<SelectClothesInfoData> selectClothesInfoDatas = new List<SelectClothesInfoData>();

    public SelectClothesInfoData GetSelectClothesInfo()
    {
        // Every row after the first is ignored; an empty or null list logs a warning and returns
        // null.
        if (selectClothesInfoDatas != null && selectClothesInfoDatas.Count > 0)
        {
            return selectClothesInfoDatas[0];
        }
        Logger.LogWarning("SelectClothesInfoData is null");
        return null;
    }

}

[Serializable]
public class SelectClothesInfoData
{
    public int ActivityId;
    public int FreeCount;
    public int BuyOneTimeCostDiamond;
    public int BuyOneTimeAddCount;
    public int BuyTenTimeCostDiamond;
    public int BuyTenTimeAddCount;
}
