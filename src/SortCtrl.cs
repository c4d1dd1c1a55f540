/*
 * Animates sort tag buttons as step machines. Each SortData entry holds a list of position tweens,
 * and SortState holds the current step of the entry at the same position. PlayTween advances an
 * entry by one step after a short delay and RevertTween steps it back; both toggle the pair of
 * move buttons through ChangeMoveButton. IsFirstSort and IsLastSort are flags updated as steps
 * reach the first or last tween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocols; 

public class SortCtrl : MonoBehaviour
{

    [SerializeField]
    private List<TweenPosition> m_MoveButton;
    //标记当前标签的排序状态
    private List<int> SortState = new List<int>();
    //当前进行排序的Tag
    public List<SortData> m_Sort = new List<SortData>();
    //Tag排序的运动属性
    private TweenPosition m_CurTweenPosition;
    //上一次进行运动的按钮
    private int m_CurSortStateIndex;

    public bool IsFirstSort;
    public bool IsLastSort;
    //是否打开移动按钮
    private bool m_MoveState = false;

    void Awake()
    {
        // SortState gets one step counter per entry, in the same order as m_Sort, all starting at
        // 0.
        for (int i = 0; i < m_Sort.Count; i++)
        {
            SortState.Add(0);
        }
        // Needs at least one entry with at least one tween; that tween becomes the starting
        // current tween.
        m_CurTweenPosition = m_Sort[0].SortTweens[0];
        IsFirstSort = true;
        IsLastSort = false;
    }

    /// <summary>
    /// 获取当前的排序状态
    /// </summary>
    /// <returns></returns>
    public List<int> CurSortState()
    {
        return SortState;
    }

    /// <summary>
    /// 不同类型 排序按钮切换
    /// 不需要排序的按钮类型，默认index一直是0
    /// delegate():  获取点击的类别，做出相应的树修改
    /// </summary>
    public void PlayTween(int index)
    {
        // The step runs 0.05 seconds after the click through Timer, not during it.
        Timer.RegSchedule(0.05f, delegate()
        {
            for (int i = 0; i < m_Sort.Count; i++)
            {    
                //判断排序类型    
                if (m_Sort[i].index == index)
                {
                    // Entries with index 3 or 4 reverse whichever tween played last, possibly
                    // another entry's, and reset the step of the entry recorded in
                    // m_CurSortStateIndex. Only the other entries record themselves there.
                    if(m_Sort[i].index == 3 || m_Sort[i].index == 4)
                    {
                        // At the last tween nothing plays. Example: with 3 tweens the step goes
                        // from 0 to 1 to 2, and reaching 2 sets IsLastSort.
                        if (SortState[i] < m_Sort[i].SortTweens.Count - 1)
                        {
                            m_CurTweenPosition.PlayReverse();                    
                            m_Sort[i].SortTweens[SortState[i] + 1].PlayForward();                    
                            SortState[i]++;
                            ChangeMoveButton();
                            m_CurTweenPosition = m_Sort[i].SortTweens[SortState[i]];
                            SortState[m_CurSortStateIndex] = 0;
                        }
                    }
                    else
                    {
                        if (SortState[i] < m_Sort[i].SortTweens.Count - 1)
                        {
                            m_Sort[i].SortTweens[SortState[i]].PlayReverse();
                            m_Sort[i].SortTweens[SortState[i] + 1].PlayForward();
                            SortState[i]++;
                            ChangeMoveButton();
                            m_CurTweenPosition = m_Sort[i].SortTweens[SortState[i]];
                            m_CurSortStateIndex = i;
                        }
                    }
                  
                    if (SortState[i] == m_Sort[i].SortTweens.Count - 1)
                    {
                        IsLastSort = true;
                    }
                    // IsFirstSort is cleared for any matching entry, even when no step was taken.
                    IsFirstSort = false;
                }           
            }
        }
        );
    }

    /// <summary>
    /// 切换到上一状态
    /// </summary>
    /// <param name="index"></param>
    public void RevertTween(int index)
    {
        for (int i = 0; i < m_Sort.Count; i++)
        {  //判断排序类型
            if (m_Sort[i].index == index)
            {
                //倒叙播放 要加if判断
                if ((SortState[i] > 0) && (m_Sort[i].SortTweens[SortState[i]].enabled == false))
                {
                    m_Sort[i].SortTweens[SortState[i]].PlayReverse();
                    m_Sort[i].SortTweens[SortState[i] - 1].PlayForward();
                    SortState[i]--;
                    ChangeMoveButton();
                    m_CurTweenPosition = m_Sort[i].SortTweens[SortState[i]];
                    if (SortState[i] == 0)
                    {
                        IsFirstSort = true;
                    }
                } // 防止回到了第零层元素
            }
        }
        // Cleared after every call, whether or not a step was taken.
        IsLastSort = false;
    }

    public void ReSetState(int index)
    {
        for (int i = 0; i < m_Sort.Count; i++)
        {  //判断排序类型
            if (m_Sort[i].index == index)
            {
                // Only the counter returns to 0. No tween plays, so the buttons stay where they
                // are.
                SortState[i] = 0;
            }
        }

    }
    /// <summary>
    /// 移动按钮的动画切换
    /// </summary>
    public void ChangeMoveButton()
    {
        // Needs at least two move buttons. Both play forward or reverse together, and m_MoveState
        // flips on each call.
        if (m_MoveState)
        {
            m_MoveButton[0].PlayReverse();
            m_MoveButton[1].PlayReverse();
        }
        else
        {
            m_MoveButton[0].PlayForward();
            m_MoveButton[1].PlayForward();
        }
        m_MoveState = !m_MoveState;
    }
}
/// <summary>
/// 标题的排序所有方向
/// </summary>
[System.Serializable]
public class SortData
{
    /// <summary>
    /// Matched against the index passed to PlayTween, RevertTween and ReSetState; it is not the
    /// entry's position in the list.
    /// </summary>
    public int index;
    public List<TweenPosition> SortTweens;
}
