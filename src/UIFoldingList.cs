/*
 * Animates the children of a list parent between their expanded positions and a single fold point,
 * driven each frame from Update using unscaled time. PlayReverse records every child's current
 * position as its expanded position and then folds. PlayForward reuses that record, so it moves
 * nothing until a fold has been started at least once. SetReverse and SetForward jump straight to
 * either end. onFinishedOnce is called when a tween ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 在UI编辑器中父节点的位置需要为(0,0,0)否则可能引起复杂的问题
/// </summary>
public class UIFoldingList : MonoBehaviour 
{
	[SerializeField]
	Transform m_ListParentTrans;
	[SerializeField]
	Transform m_FoldTarget;
	[SerializeField]
	float m_TweenTime;

	public Action onFinishedOnce;

	/// <summary>
	/// Direction state: 1 unfolds, -1 folds and 0 is idle.
	/// </summary>
	int m_PlayVerticalTween = 0;
	float m_UsedTime = 0;
	Transform m_TmpTrans = null;
	List<Vector3> m_ExpandedPos = new List<Vector3>();
	Vector3 m_TargetPos;
	bool	m_IsTargetFixed;
	/// <summary>
	/// If the target is fixed, the fold point is where FoldTarget was when PlayReverse ran.
	/// Otherwise it follows FoldTarget's live position every frame.
	/// </summary>
	Vector3 TargetPos{get{return m_IsTargetFixed ? m_TargetPos : m_FoldTarget.localPosition;}}

	public Transform ListParentTrans
	{
		get{return m_ListParentTrans;}
		set{m_ListParentTrans = value;}
	}

	public Transform FoldTarget
	{
		get{return m_FoldTarget;}
		set{m_FoldTarget = value;}
	}

	/// <summary>
	/// 展开列表
	/// </summary>
	public void PlayForward()
	{
		m_PlayVerticalTween = 1;
		m_UsedTime = 0;
	}

	/// <summary>
	/// 折叠列表
	/// </summary>
	public void PlayReverse(bool isFixedTarget = false)
	{
		m_IsTargetFixed = isFixedTarget;
		if(m_IsTargetFixed)
		{
			m_TargetPos = m_FoldTarget.localPosition;
		}
		m_ExpandedPos.Clear();
		for(var ci = 0; ci < m_ListParentTrans.childCount; ci++)
		{
			m_ExpandedPos.Add(m_ListParentTrans.GetChild(ci).localPosition);
		}
		m_PlayVerticalTween = -1;
		m_UsedTime = 0;
	}
	
	public void SetReverse()
	{			
		if(m_FoldTarget != null)
		{			
			// Children beyond the number of recorded positions are left where they are.
			for(int i = 0; i < m_ListParentTrans.childCount && i < m_ExpandedPos.Count; i++)
			{
				m_TmpTrans = m_ListParentTrans.GetChild(i);
				if(m_TmpTrans != null)
				{
					m_TmpTrans.localPosition = TargetPos;
				}
			}
		}		
	}
	
	public void SetForward()
	{
		for(int i = 0; i < m_ListParentTrans.childCount && i < m_ExpandedPos.Count; i++)
		{			
			m_TmpTrans = m_ListParentTrans.GetChild(i);
			if(m_TmpTrans != null)
			{
				m_TmpTrans.localPosition = m_ExpandedPos[i];
			}
		}
	}

	/// <summary>
	/// 展开/折叠列表
	/// </summary>
	void TweenVertical()
	{		
	    if (m_PlayVerticalTween != 0)
	    {
			if(m_FoldTarget == null || m_ListParentTrans == null)
			{
                m_PlayVerticalTween = 0;
				return;
			}
	        // The end check comes before time advances. The last lerp can therefore use a ratio
	        // above 1, which Vector3.Lerp clamps to the end position, and the next frame then
	        // finishes the tween.
	        if (m_UsedTime > m_TweenTime)
			{
				ClearTweenData();
				return;
			}
			m_UsedTime += UnityEngine.Time.unscaledDeltaTime;			
			if(m_PlayVerticalTween > 0)
			{	
				for(int i = 0; i < m_ListParentTrans.childCount && i < m_ExpandedPos.Count; i++)
				{			
					m_TmpTrans = m_ListParentTrans.GetChild(i);
					if(m_TmpTrans != null)
					{
						m_TmpTrans.localPosition = Vector3.Lerp(TargetPos, m_ExpandedPos[i], m_UsedTime/m_TweenTime);
					}
				}
			}
			else
			{				
				for(int i = 0; i < m_ListParentTrans.childCount && i < m_ExpandedPos.Count; i++)
				{			
					m_TmpTrans = m_ListParentTrans.GetChild(i);
					if(m_TmpTrans != null)
					{
						m_TmpTrans.localPosition = Vector3.Lerp(m_ExpandedPos[i], TargetPos, m_UsedTime/m_TweenTime);				
					}
				}
			}			
	    }		
	}

	void ClearTweenData()
	{
		m_PlayVerticalTween = 0;

	    if (onFinishedOnce != null)
	    {
	        onFinishedOnce();
	        // The handler is cleared after it runs, so it fires for only one tween.
	        onFinishedOnce = null;
	    }
	}

	void Update()
	{
		TweenVertical();
	}

}
