/*
 * Keeps the player's current chapter and level ids for two routes, plus a difficulty, across
 * sessions in PlayerPrefs under one key. InitLevelData loads the saved record first, then fills
 * any id still zero from GameMainController's maximum-level info and pushes the difficulty back to
 * the controller. The public getters treat zero as unset and return a configured first id instead.
 * SaveData writes the raw fields, so a zero written there stays zero on the next load.
 */
using System.Text;
using UnityEngine;

public class MapLocalData
{
    private const string LocalDataKey = "LocalSaveData";

    private string curPlayerRoleId;
    private int curGirlLevelId;
    private int curPrincessLevelId;
    private int curGrilChapterId;
    private int curPrincesChapterId;

    public EDifficulty CurDifficulty = EDifficulty.Normal;

    public MapLocalData()
    {
        curGirlLevelId = 0;
        curPrincessLevelId = 0;
        curGrilChapterId = 0;
        curPrincesChapterId = 0;
        CurDifficulty = EDifficulty.Normal;
    }

    public void InitLevelData()
    {
        // Loading has to come first: only ids the saved record leaves at zero are then taken from
        // the controller.
        Serialize();
        if (curGirlLevelId == 0 || curGrilChapterId == 0)
        {
            // The girl route reads its maximum from Normal difficulty and the princess route from
            // High.
            GameMainController.Instance.GetMaxLvelInfo(EDifficulty.Normal, out curGirlLevelId, out curGrilChapterId);
        }
        if (curPrincessLevelId == 0 || curPrincesChapterId == 0)
        {
            GameMainController.Instance.GetMaxLvelInfo(EDifficulty.High, out curPrincessLevelId, out curPrincesChapterId);
        }
        GameMainController.Instance.CurScenarioDifficulty = CurDifficulty;
    }

    public int CurGirlLevelId
    {
        get
        {
            // Zero means unset; the fallback is not stored, so the field stays zero until set.
            if (curGirlLevelId == 0)
            {
                return ConstValueDB.Instance.GetConstByKey("FirstGirlLevelId");
            }
            return curGirlLevelId;
        }
        set { curGirlLevelId = value; }
    }

    public int CurPrincessLevelId
    {
        get
        {
            if (curPrincessLevelId == 0)
            {
                return ConstValueDB.Instance.GetConstByKey("FirstPrincessLevelId");
            }
            return curPrincessLevelId;
        }
        set { curPrincessLevelId = value; }
    }

    public int CurGrilChapterId
    {
        get
        {
            if (curGrilChapterId == 0)
            {
                return ConstValueDB.Instance.GetConstByKey("FirstMapId");
            }
            return curGrilChapterId;
        }
        set { curGrilChapterId = value; }
    }

    public int CurPrincesChapterId
    {
        get
        {
            if (curPrincesChapterId == 0)
            {
                return ConstValueDB.Instance.GetConstByKey("FirstMapId");
            }
            return curPrincesChapterId;
        }
        set { curPrincesChapterId = value; }
    }

    /// <summary>
    /// Builds six '|' separated parts in the order Serialize reads them back, e.g. "R1|1|3|12|2|8"
    /// for chapter 3 level 12 and chapter 2 level 8.
    /// </summary>
    public void SaveData()
    {
        var strBuilder = new StringBuilder();
        strBuilder.Append(GameMainController.Instance.UserInfo.RoleId);
        strBuilder.Append("|");
        strBuilder.Append((int)CurDifficulty);
        strBuilder.Append("|");
        strBuilder.Append(curGrilChapterId.ToString());
        strBuilder.Append("|");
        strBuilder.Append(curGirlLevelId.ToString());
        strBuilder.Append("|");
        strBuilder.Append(curPrincesChapterId.ToString());
        strBuilder.Append("|");
        strBuilder.Append(curPrincessLevelId.ToString());

        PlayerPrefs.SetString(LocalDataKey, strBuilder.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads the stored record back into the fields. It leaves the fields untouched when the record
    /// is empty, does not split into exactly six parts, or belongs to another role id.
    /// </summary>
    private void Serialize()
    {
        var data = PlayerPrefs.GetString(LocalDataKey);
        if (string.IsNullOrEmpty(data))
            return;

        var dataArray = data.Split('|');
        if (dataArray.Length == 6)
        {
            // A save made under a different role is ignored, so that role falls back to the
            // controller's values.
            if (dataArray[0] != GameMainController.Instance.UserInfo.RoleId)
            {
                return;
            }
            int tempCurDifficulty;
            // On a parse failure TryParse writes 0, which the getters then treat as unset.
            int.TryParse(dataArray[1], out tempCurDifficulty);
            CurDifficulty = (EDifficulty)tempCurDifficulty;
            int.TryParse(dataArray[2], out curGrilChapterId);
            int.TryParse(dataArray[3], out curGirlLevelId);
            int.TryParse(dataArray[4], out curPrincesChapterId);
            int.TryParse(dataArray[5], out curPrincessLevelId);
        }
    }
}
