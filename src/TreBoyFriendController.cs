/*
 * Swaps which transform sits at the centre anchor using TweenTransform. The first target slides
 * from the preparation anchor to the centre. Each later target enters the same way after the
 * current one starts leaving for the outer anchor.
 */
using UnityEngine;
using System;


public class TreBoyFriendController : MonoBehaviour
{
    [SerializeField]
    Transform OuterAnchor;//外围

    [SerializeField]
    Transform CenterAnchor;//中心

    [SerializeField]
    Transform PrePareAnchor;//预备中心

    Transform curTrans;

    [SerializeField]
    [Range(0, 1)]
    private float m_Druation = 0.25f;
    //移动动画
    public void CenterOnObj(Transform targetTrans)
    {
        if (curTrans != null && targetTrans == curTrans) //制止多点播放动作
            return;

        if (curTrans == null)
        {
            TweenTransform.Begin(targetTrans.gameObject, m_Druation, PrePareAnchor, CenterAnchor);
        }
        else
        {
            TweenTransform.Begin(curTrans.gameObject, m_Druation, CenterAnchor, OuterAnchor);
            // With the default 0.25 s, the new target starts at 0.125 s, so half of it overlaps
            // the exit.
            Timer.RegSchedule(m_Druation / 2,
                () => { TweenTransform.Begin(targetTrans.gameObject, m_Druation, PrePareAnchor, CenterAnchor); }, false);

        }

        curTrans = targetTrans;

    }


}
