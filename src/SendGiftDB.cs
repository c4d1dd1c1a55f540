/*
 * Looks gift rows (favor degree and event percent) up by id through the instance set in Awake and
 * cleared in OnDestroy.
 */
using System;
using Protocols;

#region Server

public class SendGiftDB : AutoImportDatabase
{
    public static SendGiftDB Instance;
    [DbField(DbFieldType.Array)] public GiftInfo[] GiftInfos;


    public SendGiftDB()
    {
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public GiftInfo GetGiftInfo(int giftId)
    {
        if (GiftInfos != null)
        {
            for (int i = 0; i < GiftInfos.Length; i++)
            {
                if (GiftInfos[i].Id == giftId)
                {
                    return GiftInfos[i];
                }
            }
        }

        // Reached both when the array was never imported and when no row has this id; either way
        // an error is logged and null returned.
        Logger.LogError("Can't find GiftInfo by giftId = " + giftId);
        return null;
    }
}

[Serializable]
public class GiftInfo
{
    public int Id;
    public int FavorDegree;
    public float EventPercent;
}

#endregion
