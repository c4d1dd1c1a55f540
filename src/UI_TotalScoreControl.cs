/*
 * Shows a total score as a row of rolling digit items laid out in a UIGrid. StartPlayScore splits
 * the score into digits, reuses or instantiates one UiWrapperEndlessItem per digit, then reveals
 * them one at a time, while LateUpdate scrolls every pooled item by RunSpeed each frame. OnGUI
 * draws buttons to restart, edit the score and stop the digits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_TotalScoreControl : MonoBehaviour {
    [SerializeField]
    private UiWrapperEndlessItem ScoreListPrefab;

    private int totalscore;

    private int numbercount;

    List<UiWrapperEndlessItem> TemporyallNumber = new List<UiWrapperEndlessItem>();

    private int currentActiveIndex;

    //展示的速度
    public float RunSpeed;

    private bool ifplay;

    [SerializeField]
    private UIGrid thisGradeGrid;


    public void StartPlayScore(int targetScore)
    {
        totalscore = targetScore;
        setScore();
    }

    private void setScore()
    {
        // Digit count by repeated division: 1234 gives 4, and 0 gives 1.
        numbercount = 1;
        var currentgrade = totalscore;
        while (currentgrade >= 10)
        {
            currentgrade = currentgrade / 10;
            numbercount++;
        }
        //把全部数字数值记录下来
        int numberunit = 0;
        currentgrade = totalscore;
        // Every pooled item is hidden first, so items left over from a longer earlier score stay
        // hidden.
        for (int i = 0; i < TemporyallNumber.Count; i++)
        {
            TemporyallNumber[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < numbercount; i++)
        {
            // Digits come out least significant first: for 1234, item 0 gets 4, then 3, 2 and 1.
            numberunit = currentgrade % 10;
            currentgrade = currentgrade / 10;
            UiWrapperEndlessItem tempitem;
            if (i >= TemporyallNumber.Count)
            {
                // A new item is instantiated and added to the grid only when the pool is too
                // short.
                tempitem = UnityEngine.Object.Instantiate(ScoreListPrefab) as UiWrapperEndlessItem;
                thisGradeGrid.AddChild(tempitem.transform);
                GlobalFunc.ResetTransform(tempitem.transform);
                TemporyallNumber.Add(tempitem);
            }
            else
            {
                tempitem = TemporyallNumber[i];
            }
            tempitem.OutSideInit(true, numberunit, i);
            // Each item stays hidden until the coroutine reveals it.
            tempitem.gameObject.SetActive(false);
        }
        thisGradeGrid.Reposition();
        currentActiveIndex = 0;
        ifplay = true;
        StartCoroutine(waitForPlayNext());
    }

    private IEnumerator waitForPlayNext()
    {
        // One item is revealed every 0.85 s, starting with the units digit, and never past either
        // count.
        while (currentActiveIndex < numbercount && currentActiveIndex < TemporyallNumber.Count)
        {
            TemporyallNumber[currentActiveIndex++].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.85f);
        }
    }



    private void LateUpdate()
    {
        if (ifplay)
        {
            // Every pooled item is scrolled; each item's own play flag decides whether it moves.
            foreach (var item in TemporyallNumber)
            {
                item.startPlay(Time.deltaTime * RunSpeed);
            }
        }
    }

    private void OnGUI()
    {
        if (GUILayout.Button("start"))
        {
            // The start button toggles playing and rebuilds the digits only when turning it on.
            ifplay = !ifplay;
            if (ifplay)
            {
                setScore();
            }
        }
        totalscore = int.Parse(GUILayout.TextArea(string.Empty + totalscore));
        if (GUILayout.Button("stop grade"))
        {
            foreach (var item in TemporyallNumber)
            {
                // Stop settles each item on its target digit.
                item.StopPlayScore();
            }
        }
    }
}
