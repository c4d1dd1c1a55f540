/*
 * Read-only integer constants keyed by name, filled through AutoImportDatabase's list import and
 * reachable through Instance between Awake and OnDestroy; BuyGoldCostDB reads its base purchase
 * counts from here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Server

/// <summary>
/// Descriptions:  常量表根据ServerConst来生成 只能读取 不能修改
/// </summary>
public class ConstValueDB : AutoImportDatabase
{
    public static ConstValueDB Instance;

    [SerializeField]
    [DbField(DbFieldType.List)]
    private List<OtomeConstValue> ConstValuedata = new List<OtomeConstValue>();
    private void Awake()
    {
        Instance = this;
    }
    private void OnDestroy()
    {
        Instance = null;
    }
    //根据Key来查找对应的值
    public int GetConstByKey(string key)
    {
        // Find returns the first row with this key, so a duplicated key keeps its first value; a
        // missing key logs an error and reads as 0.
        OtomeConstValue result = ConstValuedata.Find(m=>m.Key == key);
        if (result == null)
        {
            Logger.LogError(string.Format( "[ConstValueDB] dont find key  is  '{0}' in constValueDB",key));  
            return 0;
        }     
        return result.Value;
        
   }
}

[Serializable]
public class OtomeConstValue
{
    public string Key;
    public int Value;
}
#endregion
