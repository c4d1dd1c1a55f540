using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// Modules the server has switched off for this client; their entrances are hidden.
/// </summary>
public class SystemShield
{
    static SystemShield instance;

    public static SystemShield Instance
    {
        get
        {
            if (null == instance)
            {
                instance = new SystemShield();
            }
            return instance;
        }
    }

    HashSet<GameMoudle> shieldMoudles = new HashSet<GameMoudle>();

    /// <summary>
    /// The answer to SystemEnableReq replaces the shielded set; it names no module, so every module
    /// is open.
    /// </summary>
    public void SerializeNetData(SystemEnableRsp rsp)
    {
        shieldMoudles.Clear();
    }

    public static bool CheckMoudleIsShield(GameMoudle moudle)
    {
        return Instance.shieldMoudles.Contains(moudle);
    }

    /// <summary>
    /// Shows the entrance only while the module is open and there is something to enter
    /// (entranceCount above 0). Returns whether the module is shielded.
    /// </summary>
    public static bool SetMoudleEntrance(GameObject entrance, GameMoudle moudle, int entranceCount = 1)
    {
        bool isShield = CheckMoudleIsShield(moudle);
        if (null != entrance)
        {
            entrance.SetActive(!isShield && entranceCount > 0);
        }
        return isShield;
    }
}
