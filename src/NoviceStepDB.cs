/*
 * Holds the guide step table and describes each step's scene, layer reset, operation, tips and
 * trigger condition. The operation and tips objects are not imported; NoviceStaticDatas.GetStep
 * attaches them later.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class NoviceStepDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<NoviceStep> Steps = new List<NoviceStep>();

    public NoviceStep GetStep(int stepId)
    {
        // Returns the first row with the id; a miss logs a warning and returns null.
        NoviceStep step = this.Steps.Find((noviceStep) => noviceStep.StepId == stepId);
        if (step == null)
        {
            Logger.LogWarning(string.Format("Can't find NoviceStep by Id={0}", stepId));
        }
        return step;
    }
}

[System.Serializable]
public sealed class NoviceStep
{
    /// <summary>
    /// StepId ＝＝　GroupId * 1000 + index
    /// </summary>
    public int StepId;
    public int OperationId;
    /// <summary>
    /// Neither serialized nor imported; stays null until resolved from OperationId.
    /// </summary>
    [System.NonSerialized]
    [DataField(DataFieldType.NotRead)]
    public NoviceOperation Operation;
    /// <summary>
    /// Step 跳转到的场景
    /// </summary>
    public GameScene Scene;
    /// <summary>
    /// 是否恢复主场景到主城
    /// </summary>
    public bool ResetLayer;
    public int TipsId;
    /// <summary>
    /// Like Operation, resolved from TipsId, and only when TipsId is nonzero.
    /// </summary>
    [System.NonSerialized]
    [DataField(DataFieldType.NotRead)]
    public NoviceTips Tips;

    [SerializeField]
    public GuideCondInfo GuideCondInfo = new GuideCondInfo();
}

[System.Serializable]
public class GuideCondInfo
{
    public EGuideCondType CondType;
    public string CondContent;

    /// <summary>
    /// do not use this in work time , only use cut log , int.Parse can failed when data miss !
    /// </summary>
    /// <returns></returns>
    public int GetCondContent()
    {
        int value;
        // TryParse sets value to 0 on failure, so unreadable content logs an error and yields 0.
        if (!int.TryParse(CondContent, out value))
        {
            Logger.LogError("{0} can't convert to int.", CondContent);
        }
        return value;
    }

    public void ExportData(CSVReader reader)
    {
        // Writes CondType then CondContent. ImportData reads them in the same order and moves col
        // past both, so the two methods must change together.
        reader.AddColumn((int)CondType);
        reader.AddColumn(CondContent, true);
    }

    public void ImportData(CSVReader reader, ref int col)
    {
        this.CondType = (EGuideCondType)reader.GetInt(col++);
        this.CondContent = reader.GetString(col++);
    }
}
