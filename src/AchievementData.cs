using System;

/// <summary>
/// 成就数据表
/// </summary>
[Serializable]
public class AchievementData
{
    public string Name;
    /// <summary>
    /// 成就编号id,全局唯一
    /// </summary>
    public int Id;
    /// <summary>
    /// 成就分类
    /// </summary>
    public AchiClassify Classify;
    /// <summary>
    /// 成就描述
    /// </summary>
    public string Describe;
    /// <summary>
    /// 分阶成就阶级, 一级成就的分阶应为1
    /// </summary>
    public int UnlockGrade;
    /// <summary>
    /// 成就类型: 1 一级成就, 2 分阶成就
    /// </summary>
    public int AchiType;
    /// <summary>
    /// 上一级成就编号
    /// </summary>
    public int PreId;
    /// <summary>
    /// 下一级的成就编号
    /// </summary>
    public int NextId;
    /// <summary>
    /// 成就达成条件
    /// </summary>
    public string ReachCondition;
    /// <summary>
    /// 成就达成数量
    /// </summary>
    public int ReachCount;
    /// <summary>
    /// 成就是否为重复记录
    /// </summary>
    public int IsRepeated;
    /// <summary>
    /// 奖励类型
    /// </summary>
    public int RewardType;
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int RewardCount;
    /// <summary>
    /// 奖励值
    /// </summary>
    public int RewardValue;
}
