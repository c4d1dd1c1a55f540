/*
 * One tip row that NoviceTipsDB finds by Id; the Inspector limits TipsPos to 0 through 3.
 */
#region using

using UnityEngine;
using Protocols;

#endregion

[System.Serializable]
public class NoviceTips
{
    #region variables

    public int Id;

    [Range(0, 3)]
    public int TipsPos;
    public string Tips;
    public string VoiceName;

    #endregion
}
