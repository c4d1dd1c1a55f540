/*
 * Finds a novice tip by Id in the imported array.
 */
#region using

using UnityEngine;
using Protocols;

#endregion

public class NoviceTipsDB : AutoImportDatabase
{
    #region variables

    [DbField(DbFieldType.Array)]
    public NoviceTips[] Tipses;

    #endregion

    #region function

    public NoviceTips GetTips(int id)
    {
        // Id 0 returns null without logging a warning.
        if (id == 0)
        {
            return null;
        }

        // Searching from the end means the last entry wins when Ids repeat.
        for (var i = Tipses.Length - 1; i >= 0; --i)
        {
            if (Tipses[i].Id == id)
            {
                return Tipses[i];
            }
        }

        Logger.LogWarning(string.Format("Can't find NoviceTips by Id = {0}", id));
        return null;
    }

    #endregion
}
