/*
 * Stores view rows and finds one by the pair of Id and ViewId, so a single Id can carry several
 * views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityViewDB : SingletonVirtualDataBase<ActivityViewDB>
{
    [DbFieldAttribute(DbFieldType.List)]
    [SerializeField]
    private List<ActivityViewData> ActivityViewDatas = new List<ActivityViewData>();
	/// <summary>
	/// 填入ActivityType
	/// </summary>
		public ActivityViewData GetViewDataByTypeViewId(int id , int viewId)
		{
				// Both keys must match; a miss logs an error and returns null, so callers must
				// handle null.
				ActivityViewData data = ActivityViewDatas.Find(m => m.Id == id && m.ViewId == viewId);
				if(data == null)
				{
						Logger.LogError(string.Format("not found ActivityViewData by id = {0} viewid = {1}", id,viewId));
				}
				return data;
		}
}

[Serializable]
public class ActivityViewData
{
    public int Id;   /// 活动类型 
    public Protocols.ActivityType Type;
    public int ViewId;   /// 界面类型(给策划自己看) 
    public string Title;   /// 活动标题 
    public string Content;   /// 内容对应的配置
}
