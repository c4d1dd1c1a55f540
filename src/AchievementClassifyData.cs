using System;


/// <summary>
/// 成就分类数据 
/// </summary>
[Serializable]
public class AchievementClassifyData
{
    /// <summary>
    /// 成就分类
    /// </summary>
    public AchiClassify Classify;
    /// <summary>
    /// 图标名字
    /// </summary>
    public string IconName;
    /// <summary>
    /// 分类名称
    /// </summary>
    public string Name;
}
