/*
 * Holds the table of guide groups, each an ordered list of step ids linked to the next group by
 * NextGroup, and answers questions about that chain and about a step's place in its group. The
 * AutoImportDatabase loader reads the rows; CustomImport fills SingleSteps from a
 * semicolon-separated cell.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class NoviceGroupDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<NoviceGroup> Groups = new List<NoviceGroup>();

    public NoviceGroup GetGroupInfo(int groupId)
    {
        // Linear search that returns the first row with the id; a miss logs a warning and gives
        // null.
        NoviceGroup group = Groups.Find((info) => info.GroupId == groupId);
        if (group == null)
        {
            Logger.LogWarning(string.Format("Can't find NoviceGroup by id={0}", groupId));
        }

        return group;
    }

    /// <summary>
    /// Returns 0 when the group is unknown.
    /// </summary>
    public int GetBreakBackGroup(int groupId)
    {
        NoviceGroup data = this.GetGroupInfo(groupId);
        if (data == null)
            return 0;
        return data.BreakBackGroup;
    }

    //curGroup是否是standGroup的下级(格式化成树结构，standGroup在最上级，表示最初的引导)
    public bool IsGreater(int curGroup, int standGroup)
    {
        NoviceGroup data = GetGroupInfo(standGroup);

        if (data == null)
            return false;

        // Starts from the group after standGroup, so IsGreater(10, 10) is false unless the chain
        // loops back to 10. Example chain 10 → 11 → 12: IsGreater(12, 10) is true and
        // IsGreater(10, 12) is false. The walk stops at NextGroup 0 or at an unknown group.
        while (true)
        {
            if (data.NextGroup == 0)
                return false;

            data = GetGroupInfo(data.NextGroup);
            if (data == null)
                return false;

            if (data.GroupId == curGroup)
                return true;
        }
    }
}

[System.Serializable]
public class NoviceGroup
{
    public int GroupId;
    //下一组引导
    public int NextGroup;

    /// <summary>
    /// 临时附着
    /// </summary>
    public NoviceSystem System;

    /// <summary>
    /// 每次进入单手指引，服务端向客户端只发送GroupId，客户端根据GroupId查找列表，
    /// 断点重连重码GroupId和Step id发送给客户端，让其定位到单手指引的页面中，并指出第几步开始引导
    /// </summary>
    [DataField(DataFieldType.NotRead)]
    public int[] SingleSteps;

    /// <summary>
    /// 这一组引导步骤中，具有此标记的Step先完成然后这组引导就完成了，
    /// 注意：这并不代表这个标记的Step一定要放在这组引导的结尾，它可以在中间部分。
    /// 同时，这个字段只是用来标识某些step的完成是否代表这组引导的完成，
    /// 所以在SingleSteps中可以有某个step不具有这个标记，而SingleSteps中后面的Step具有这个标记。
    /// </summary>
    public int GroupFinishStep;

    /// <summary>
    /// 如果玩家在WizardGroup状态中，并且领取了消息，则回滚到BreakBackGroup的引导中。
    /// </summary>
    public int BreakBackGroup;

    ///// <summary>
    ///// Quest和EtrnalDefend是否可重复打(某些系統的引導第一次和以後的引導不一樣，需用系統分開設置)
    ///// </summary>
    public bool CanRepeat;

    ///// <summary>
    ///// 进ng手游谁领先，前后端同步
    ///// </summary>
    public bool NeedSync;//Ng手游的需求

    public int GetNextStep(int curStep)
    {
        // Finds the first occurrence of curStep and returns the step after it. Example SingleSteps
        // [10001, 10002, 10003]: 10002 gives 10003, while 10003 or an id not in the list gives 0.
        for (int i = 0; i < SingleSteps.Length; i++)
        {
            int id = SingleSteps[i];
            if (id != curStep)
                continue;

            if (i + 1 < SingleSteps.Length)
            {
                return SingleSteps[i + 1];
            }
            else
                break;
        }
        return 0;
    }

    public bool IsLastStep(int curStep)
    {
        // An empty list returns false.
        return SingleSteps.Length > 0 && SingleSteps[SingleSteps.Length - 1] == curStep;
    }

    /// <summary>
    /// 某一步完成后是不是整个引导完成了
    /// </summary>
    /// <param name="stepId"></param>
    /// <returns></returns>
    public bool IsGroupComplete(int stepId)
    {
        //判断某一步是不是整个引导完成了
        if (stepId == this.GroupFinishStep)
            return true;

        // finish turns true once the finish step is passed in list order, so a step completes the
        // group only when it is the finish step or comes after it. Example [a, b, c] with finish
        // step b: c gives true, a gives false, and an absent step gives false.
        bool finish = false;
        for (int i = 0, l = SingleSteps.Length; i < l; i++)
        {
            if (SingleSteps[i] == this.GroupFinishStep)
                finish = true;

            if (SingleSteps[i] == stepId)
                return finish;
        }

        return false;
    }

    public void CustomImport(Dictionary<string, string> rawData)//用于表格的特殊数据
    {
        // Reads the raw "SingleSteps" cell because the automatic import skips that field
        // (NotRead). A missing column makes the dictionary indexer throw KeyNotFoundException.
        SingleSteps = GlobalFunc.GetDatasFromSemicolonStr<int>(rawData["SingleSteps"]);
    }
}
