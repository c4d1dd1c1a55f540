using System;
using System.Collections.Generic;
using OtomeVipData;
using UnityEngine;

/// <summary>
/// The pay packages; a package with RedPacketId belongs to the red packet activity and is left out
/// of the charge list. The store's own product list (iOS) is kept as it arrives.
/// </summary>
public class PayInfoDB : SingletonVirtualDataBase<PayInfoDB>
{
    [SerializeField]
    [DbField(DbFieldType.List)]
    List<PayItemInfoData> PayInfoDatas = new List<PayItemInfoData>();

    List<PayIOSPurchaseData> iosPayDatas = new List<PayIOSPurchaseData>();

    public PayItemInfoData GetPayInfoDataById(int productId)
    {
        return PayInfoDatas.Find(m => m.ProductID == productId);
    }

    public List<PayItemInfoData> GetPayInfoDatas(bool containRedPacket)
    {
        return PayInfoDatas.FindAll(m => containRedPacket || m.RedPacketId == 0);
    }

    /// <summary>
    /// The product of the red packet, or -1.
    /// </summary>
    public int GetRedPacketPayId()
    {
        PayItemInfoData data = PayInfoDatas.Find(m => m.RedPacketId != 0);
        return data != null ? data.ProductID : -1;
    }

    /// <summary>
    /// Marks the packages whose first purchase still gives double diamonds.
    /// </summary>
    public void ResetDoubleRechargeInfo(List<int> doubleProductIds)
    {
        foreach (PayItemInfoData data in PayInfoDatas)
        {
            data.isInDouble = doubleProductIds != null && doubleProductIds.Contains(data.ProductID);
        }
    }

    public bool IOSPayInfoIsNull()
    {
        return iosPayDatas.Count == 0;
    }

    /// <summary>
    /// The store's list: "id|price" entries split by ';' or line breaks.
    /// </summary>
    public void SerializeIOSPayData(string info)
    {
        iosPayDatas.Clear();
        if (string.IsNullOrEmpty(info))
        {
            return;
        }
        foreach (string entry in info.Split(new char[] { ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
        {
            PayIOSPurchaseData data = new PayIOSPurchaseData();
            if (entry.Contains("|") && data.Serialize(entry.Trim()))
            {
                iosPayDatas.Add(data);
            }
        }
    }
}
