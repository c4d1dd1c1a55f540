/*
 * One rolling digit: a UIScrollView whose content holds children named after digits. The owner
 * scrolls it each frame through startPlay while it plays; StopPlayScore stops the scrolling and
 * activates and clicks the child named after the target digit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class UiWrapperEndlessItem : MonoBehaviour {

    [SerializeField]
    private Transform targetNumberTransform;

    [SerializeField]
    private UIScrollView mscrollview;

    private System.Action OnPlayOnCircleFinished;

    private bool ifplay;

    private int targetNumber;

    Dictionary<string,GameObject> temporyNumber = new Dictionary<string,GameObject>();

    private void Awake()
    {
        for (int i = 0; i < targetNumberTransform.childCount; i++)
        {
            // Children are looked up by name; with duplicate names, the last child wins.
            temporyNumber[targetNumberTransform.GetChild(i).name] = targetNumberTransform.GetChild(i).gameObject;
        }
    }


    public void OutSideInit(bool play, int endnumber,int controlIndex)
    {
        ifplay = play;
        // Stores the play flag and the digit that StopPlayScore settles on.
        targetNumber = endnumber;
    }

    public void startPlay(float playspeed)
    {
        if (ifplay)
        {
            mscrollview.Scroll(playspeed);
        }
    }

    public void StopPlayScore()
    {
        ifplay = false;
        GameObject tempobj;
        // Target 7 looks up the child named "7"; if there is none, scrolling still stops but no
        // child is shown.
        if (temporyNumber.TryGetValue(targetNumber.ToString(), out tempobj))
        {
            tempobj.SetActive(true);
            // SendMessage calls any OnClick method on that child's components.
            tempobj.SendMessage("OnClick");
        }
    }

}
