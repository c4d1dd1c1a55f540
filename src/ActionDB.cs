/*
 * Keeps a list of ActionData rows filled from a CSVReader. ImportData clears the list and then
 * runs the base row loop, which calls ProcessData once per row; each call reads a new ActionData
 * and appends it. Lookups scan the list in order by id or by feedback animation name and return
 * the first match or null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

[Serializable]
public class ActionDB : AbsDatabase
{
    public List<ActionData> Actions = new List<ActionData>();

    /// <summary>
    /// 根据动作ID获取对应的action数据.
    /// </summary>
    /// <param name="actionId">动作id</param>
    /// <returns></returns>
    public ActionData GetActionDataById(int actionId)
    {
        ActionData action = Actions.Find((ActionData m) => m.Id == actionId);
        // An id of 0 returns null without logging. Any other id with no match logs an error and
        // also returns null.
        if (action == null && actionId != 0)
        {
            Logger.LogError("ActionData get failed the id is " + actionId);
        }
        return action;
    }

    public ActionData GetActionDataByFeedbackName(string name)
    {
        return Actions.Find((ActionData m) => m.FeedbackAnimation == name);
    }

    protected override void ProcessData(CSVReader reader, int col)
    {
       
        var actionData = new ActionData();
        actionData.ImportData(reader, col);
        Actions.Add(actionData);
    }

    public override void ImportData(CSVReader reader)
    {
        Actions.Clear();
        base.ImportData(reader);
    }
}

[Serializable]
public class ActionData
{
    //动作类型
    public string Tag;
    //动作id
    public int Id;
    //动作时候的特效
    public string Effect;
    //特效的参考路径
    public Vector3 Position;
    //动作持续时间
    public float Duration;
    //动作的动画名称
    public string FeedbackAnimation;

    public void ImportData(CSVReader reader, int col)
    {
        // Columns are read in a fixed order: id, tag, effect, position, duration, feedback
        // animation. col advances by one after each read.
        Id = reader.GetInt(col++);
        Tag = reader.GetString(col++);
        Effect = reader.GetString(col++);
        Position = reader.GetVector3(col++);
        Duration = reader.GetFloat(col++);
        FeedbackAnimation = reader.GetString(col++);
    }

}
