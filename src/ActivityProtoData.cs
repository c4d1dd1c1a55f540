/*
 * Serializable pair of an activity type and a resource name string.
 */
using System;
using Protocols;

/// <summary>
/// 可能会被配表工具使用的实体，注意不要修改此脚本
/// </summary>
[Serializable]
public class ActivityProtoData
{

    public ActivityType Type;

    public string resName;


}
