/*
 * Holds the table of guide operations, each naming UI paths to highlight or click and where to
 * place a ring and a finger. CustomImport fills the vector fields from raw cells.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class NoviceOperationDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<NoviceOperation> Operations = new List<NoviceOperation>();

    public NoviceOperation GetOperation(int id)
    {
        // Searches from the end, so with duplicate ids the last row wins; a miss logs a warning
        // and returns null.
        for (int i = Operations.Count - 1; i >= 0; i--)
        {
            if (Operations[i].Id == id)
                return Operations[i];
        }
        Logger.LogWarning(string.Format("Can't find NoviceOperation by Id = {0}", id));
        return null;
    }
}

[System.Serializable]
public class NoviceOperation
{
    public int Id;
    public ENoviceGuideType GuideType;
    public string GuideTargetPath;// guide target path in ui
    public string EventTargetPath;// click target path in ui
    public string OtherTargetPath;
    public bool ShowRing;
    [DataField(DataFieldType.NotRead)]
    public Vector3 RingPosition;
    public bool ShowFinger;
    [DataField(DataFieldType.NotRead)]
    public Vector3 FingerPosition;
    [DataField(DataFieldType.NotRead)]
    public Vector3 FingerRotation;


    public void CustomImport(Dictionary<string, string> rawData)
    {
        // The three vectors are marked NotRead and are parsed here from their raw cells through
        // Extensions.ParseVector3, which also receives the current field value.
        this.RingPosition = Extensions.ParseVector3(this.RingPosition, rawData["RingPosition"]);
        this.FingerPosition = Extensions.ParseVector3(this.FingerPosition, rawData["FingerPosition"]);
        this.FingerRotation = Extensions.ParseVector3(this.FingerPosition, rawData["FingerRotation"]);
    }
}
