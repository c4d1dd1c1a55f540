/*
 * Opens the guide tables together and joins their rows: GetStep attaches a step's operation and
 * tips records, and IsSystemComplete follows a system's group chain. The constructor loads each
 * table through DatabaseMgr.GetGameDB, and Destroy releases them by their GameDB ids.
 */
using Protocols;

/// <summary>
/// 静态表格数据管理
/// </summary>
public class NoviceStaticDatas
{
    public NoviceStaticDatas()
    {
        this.Systems = DatabaseMgr.GetGameDB<NoviceSystemDB>(true);
        this.Groups = DatabaseMgr.GetGameDB<NoviceGroupDB>(true);
        this.Steps = DatabaseMgr.GetGameDB<NoviceStepDB>(true);
        this.Operations = DatabaseMgr.GetGameDB<NoviceOperationDB>(true);
        this.Tips = DatabaseMgr.GetGameDB<NoviceTipsDB>(true);
    }

    public NoviceSystemDB Systems { get; private set; }

    /// <summary>
    /// 每个系统的引导流程表
    /// </summary>
    public NoviceGroupDB Groups { get; private set; }

    public NoviceStepDB Steps { get; private set; }

    /// <summary>
    /// 引导具体操作的数据表
    /// </summary>
    public NoviceOperationDB Operations { get; private set; }

    public NoviceTipsDB Tips { get; private set; }

    public NoviceAwardDB Awards { get; private set; }

    /// <summary>
    /// Get Step , if data has null , method may change data in table !
    /// </summary>
    /// <param name="stepId"></param>
    /// <returns></returns>
    public NoviceStep GetStep(int stepId)
    {
        NoviceStep step = this.Steps.GetStep(stepId);
        if (step != null)
        {
            // Stores the resolved operation on the shared step row and looks it up again only when
            // it is missing or its Id no longer matches OperationId. Every caller asking for the
            // same step therefore sees the same objects.
            if (step.Operation == null || step.Operation.Id != step.OperationId)
                step.Operation = this.Operations.GetOperation(step.OperationId);

            // A TipsId of 0 leaves Tips untouched.
            if (step.TipsId != 0)
            {
                if (step.Tips == null || step.Tips.Id != step.TipsId)
                    step.Tips = this.Tips.GetTips(step.TipsId);
            }
        }
        return step;
    }

    /// <summary>
    /// 判断一个系统的新手引导是否完成
    /// </summary>
    /// <param name="sys"></param>
    /// <returns></returns>
    public bool IsSystemComplete(Protocols.NoviceSystem sys, int groupId)
    {
        NoviceSystemInfo info = this.Systems.GetSystemInfo(sys);
        //如果新手表不存在此系统的引导则直接返回true
        if (info == null)
            return true;

        //如果玩家的引导groupId就是配置整个系统的引导完成groupId，直接返回true
        if (info.FinishGroup == groupId)
            return true;

        NoviceGroup group = this.Groups.GetGroupInfo(info.FinishGroup);
        if (group == null)
            return true;

        // Walks the chain forward from the system's finish group, so the player's group counts as
        // complete when it is that group or any later one. Reaching NextGroup 0 or an unknown
        // group without meeting it returns false. Example chain 5 → 6 → 7 with finish group 6:
        // groups 6 and 7 give true, 5 gives false.
        while (true)
        {
            if (group.NextGroup == 0)
                return false;

            group = this.Groups.GetGroupInfo(group.NextGroup);
            if (group == null)
                break;

            if (groupId == group.GroupId)
                return true;
        }
        return false;
    }

    public void Destroy()
    {
        DatabaseMgr.DestroyDB(GameDB.NoviceSystemDB);
        DatabaseMgr.DestroyDB(GameDB.NoviceGroupDB);
        DatabaseMgr.DestroyDB(GameDB.NoviceStepDB);
        DatabaseMgr.DestroyDB(GameDB.NoviceOperationDB);
        DatabaseMgr.DestroyDB(GameDB.NoviceTipsDB);
    }
}
