/*
 * Plays tween groups one after another in the configured order, with an optional pause at one step
 * for outside work. Awake gathers every UITweener on the listed transforms into m_TweenerDir by
 * tweenGroup and disables them. StartPlayAnim or PlayTweenAnimationByInsertId rewinds tweeners
 * left played forward, then PlayTweenAnim starts step 0. Each step hooks a finish callback on its
 * group's first tweener; the callback advances m_CurPlayIndex and starts the next step. After the
 * last step, IsInPlaying turns false and the action given to SetOnfinished runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TreasureBoxAnimController : MonoBehaviour {

    [Serializable]
    public class PlayTweenStruct {
        public int id;//groupID
        public bool isplayforward;//执行方向
        public float TweenRunTime;//执行时间
    }


    private EventDelegate m_MiddleEventDel;
    private int m_CurPlayIndex;

    [SerializeField]
    private List<Transform> m_AllTweenTransform = new List<Transform>();
    /// <summary>
    /// Tweeners whose last play was forward; these are the ones rewound before a new run.
    /// </summary>
    private List<UITweener> m_RevertTweener = new List<UITweener>();
    private Dictionary<int, List<UITweener>> m_TweenerDir = new Dictionary<int, List<UITweener>>();

    [SerializeField]
    private List<PlayTweenStruct> m_PlayOrderlist = new List<PlayTweenStruct>();

    public bool IsInPlaying{get;private set;}

    int mInsertID;
    System.Action OnTweenFinished;
    System.Action<System.Action> mInsertAction;

    /// <summary>
    /// Takes effect from the next step started, because PlayTweenByGroupID copies TweenRunTime into
    /// each tweener's duration when a step starts.
    /// </summary>
    public void ChangeRunTime(float runTime)
    {
        foreach (var item in m_PlayOrderlist)
        {
            item.TweenRunTime = runTime;
        }
    }

    public void SetOnfinished(System.Action mEndAction)
    {
        OnTweenFinished = mEndAction;
    }

    public void StartPlayAnim()
    {
        RevertTweenStatus();
        IsInPlaying = true;
        PlayTweenAnim();
    }

    /// <summary>
    /// Example: with steps 0 to 2 and InsertID 1, when step 1 finishes insertAction receives a
    /// continuation, and step 2 waits until that continuation is called. StartPlayAnim leaves the
    /// insert id and action in place.
    /// </summary>
    public void PlayTweenAnimationByInsertId(int InsertID,System.Action<System.Action> insertAction)
    {
        mInsertID = InsertID;
        mInsertAction = insertAction;
        RevertTweenStatus();
        IsInPlaying = true;
        PlayTweenAnim();
    }

    public void ChangePlayTweenSpeed(float tweenDruation)
    {
        for (int i = 0; i < m_PlayOrderlist.Count; i++)
        {
            m_PlayOrderlist[i].TweenRunTime = tweenDruation;
        }
    }
    void Awake() {
        IsInPlaying = false;
        InitStatus();
    }
    private void InitStatus() {
        mInsertID = -1;
        m_CurPlayIndex = 0;
        m_RevertTweener = new List<UITweener>();
        for (int i = 0; i < m_AllTweenTransform.Count; i++) {
            foreach (UITweener tweener in m_AllTweenTransform[i].GetComponents<UITweener>()) {
                // Tweeners in the same group on different transforms go into one list and start
                // together.
                if (!m_TweenerDir.ContainsKey(tweener.tweenGroup)) {
                    m_TweenerDir.Add(tweener.tweenGroup, new List<UITweener>());
                }
                m_TweenerDir[tweener.tweenGroup].Add(tweener);
                tweener.enabled = false;
            }
        }
        RevertTweenStatus();
    }

    private void PlayTweenAnim() {
        if (m_CurPlayIndex < m_PlayOrderlist.Count) {
            PlayTweenStruct mTweenstruct = m_PlayOrderlist[m_CurPlayIndex];
			System.Action mEndCallBack =()=>
            {
                // The callback unhooks itself first, so replaying this group later does not
                // advance the chain twice.
                m_TweenerDir[mTweenstruct.id][0].RemoveOnFinished(m_MiddleEventDel);
                m_CurPlayIndex++;
                PlayTweenAnim();
            };

            m_MiddleEventDel = new EventDelegate(() =>
            {
                // m_CurPlayIndex still holds the finishing step's index here, because only
                // mEndCallBack increments it.
                if (mInsertAction != null && mInsertID == m_CurPlayIndex)
                {
                    mInsertAction(()=> {
                        mEndCallBack();
                    });
                }
                else
                {
                    mEndCallBack();
                }
               
            });
            // An unknown group id stops the chain: IsInPlaying stays true and OnTweenFinished is
            // not called.
            if (!m_TweenerDir.ContainsKey(mTweenstruct.id)) {
                Logger.LogError("[TweenAnimation]- don't have Right Tween ID " + mTweenstruct.id);
                return;
            }
            // A step counts as finished when its group's first tweener finishes.
            m_TweenerDir[mTweenstruct.id][0].SetOnFinished(m_MiddleEventDel);
            PlayTweenByGroupID(mTweenstruct);
        }
        else
        {
            IsInPlaying = false;
            if (OnTweenFinished != null)
                OnTweenFinished();

        }
    }

    private void RevertTweenStatus() {
        IsInPlaying = false;
        for (int i = 0; i < m_RevertTweener.Count; i++) {
            m_RevertTweener[i].ResetToBeginning();
        }
        m_CurPlayIndex = 0;
    }

    private void PlayTweenByGroupID(PlayTweenStruct mTweenstruct) {
        if (!m_TweenerDir.ContainsKey(mTweenstruct.id)) {
            return;
        }
        List<UITweener> mTweenerList = m_TweenerDir[mTweenstruct.id];
        for (int i = 0; i < mTweenerList.Count; i++) {
            mTweenerList[i].duration = mTweenstruct.TweenRunTime;
            if (mTweenstruct.isplayforward) {
                if (!m_RevertTweener.Contains(mTweenerList[i])) {
                    m_RevertTweener.Add(mTweenerList[i]);
                }
                mTweenerList[i].PlayForward();
            }
            else {
                // Playing in reverse returns the tweener to its start, so it is dropped from the
                // rewind list.
                mTweenerList[i].PlayReverse();
                if (m_RevertTweener.Contains(mTweenerList[i])) {
                    m_RevertTweener.Remove(mTweenerList[i]);
                }
            }
        }
    }
}
