/*
 * Returns an evaluation text for a score grade: each row holds one text per grade, and a random
 * row is chosen on every call.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class GradeEvaluteDataDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)] [SerializeField] public List<GradeEvaluteData> EvalutionDatas = new List<GradeEvaluteData>();

     public string GetEvalutionDesByGrade(ScoreGrade grade)
    {
        // The row is picked before the grade is looked at, so the same grade can yield a different
        // text on each call.
        int index = UnityEngine.Random.Range(0, EvalutionDatas.Count);
        GradeEvaluteData data = EvalutionDatas[index];
        if (data == null)
            return string.Empty;

        switch (grade)
        {
            case ScoreGrade.S:
                return data.SAppraise;
            case ScoreGrade.A:
                return data.AAppraise;
            case ScoreGrade.B:
                return data.BAppraise;
            case ScoreGrade.C:
                return data.CAppraise;
            case ScoreGrade.F:
                return data.FAppriase;
        }
        // Grades other than S, A, B, C and F get an empty string.
        return string.Empty;
    }
}
[Serializable]
public class GradeEvaluteData
{
     public string SAppraise;
     public string AAppraise;
     public string BAppraise;
     public string CAppraise;
     public string FAppriase;
}
