/*
 * Plays a score as a row of animated digit effects, one NewGradeEffect per digit, pooled in
 * allGradeEffect and reused across plays. StartPlayScore splits the score into digits and spawns
 * the first one. Update then spawns each next digit once the current one reports CircleCount 2,
 * re-centering the row each time. After the last digit is spawned, Update stops the digits one at
 * a time, moving CurrentEndIndex on as each reports iffinished, then invokes the finish callback
 * once and stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class DummyGradeEffect : MonoBehaviour {
    public float totaltime = 0f;
    public float floatWidth = 0f;
    private List<NewGradeEffect> allGradeEffect = new List<NewGradeEffect>();
    private int totalscore = 0;
    private int currentIndex = 0;
    private int CurrentEndIndex = 0;

    [SerializeField]
	private NewGradeEffect gradeeffectPrefab = null;
    [SerializeField]
    private Transform parentTrans = null;

    private NewGradeEffect currentScoreObj;
    private bool ifstartPlay = false;
    private bool ifstopAtStart = false;
    private int[] numberarray;

    private System.Action EndAction; //结束回调

    public void StartPlayScore(int targetScore,System.Action finishAction)
    {
        EndAction = finishAction;
        totalscore = targetScore;
        setScore();
        ifstartPlay = true;
    }
    private void setScore(bool ifonbase = false,bool ifstopAtleft = false)
    {

        ifstopAtStart = ifstopAtleft;
        // Digits are stored least significant first, e.g. 305 gives length 3 and numberarray {5,
        // 0, 3}; 0 gives length 1 and {0}.
        int leftScore = totalscore;
        int length = 1;
        while (leftScore >= 10)
        {
            leftScore /= 10;
            length++;
        }
        numberarray = new int[length];
        int currentNum = 0;
        leftScore = totalscore;
        for (int i = 0;i < length;i++)
        {
            currentNum  = leftScore % 10;
            leftScore /= 10;
            numberarray[i] = currentNum;
        }
        // Pooled effects are hidden, not destroyed, so a new play starts with an empty visible
        // row.
        if (!ifonbase)
        {
            for (int index = 0; index < allGradeEffect.Count; index++)
            {
                allGradeEffect[index].gameObject.SetActive(false);
            }
        }

        currentIndex = 0;
        if (ifstopAtleft)
        {
            CurrentEndIndex = length-1;
        }
        else
        {
            CurrentEndIndex = 0;
        }
        InstantNewGrade();
    }

    private void InstantNewGrade()
    {
        if (allGradeEffect.Count > currentIndex)
        {
            currentScoreObj = allGradeEffect[currentIndex];
        }
        else
        {
            currentScoreObj = Instantiate(gradeeffectPrefab) as NewGradeEffect;
            allGradeEffect.Add(currentScoreObj);
        }
        currentScoreObj.gameObject.SetActive(true);
        // Each digit gets totaltime divided by digit count times 30, e.g. totaltime 3 with 2
        // digits gives 0.05.
        currentScoreObj.Init(numberarray[currentIndex], totaltime / (numberarray.Length * 30f));
        currentScoreObj.transform.parent = parentTrans;
        currentScoreObj.transform.ResetTransform();
        currentIndex++;
        resetGradePos();
    }

    private void resetGradePos()
    {
        // Offsets center the row on zero using integer n/2: with width 10, three effects sit at
        // 10, 0, -10 and two at 5, -5.
        float sweepRoAngle = allGradeEffect.Count % 2 != 0 ? 
            allGradeEffect.Count /2 * floatWidth : allGradeEffect.Count /2 * floatWidth - floatWidth /2;
        for (int i = 0; i < allGradeEffect.Count; i++)
        {
            allGradeEffect[i].resetPos(sweepRoAngle - floatWidth * i);
        }
    }

    void Update() {
	    if(ifstartPlay && currentScoreObj != null)
        {
            if (currentIndex < numberarray.Length && currentScoreObj != null)
            {
                // CircleCount 2 on the newest digit is the cue to spawn the next one.
                if (currentScoreObj.CircleCount == 2)
                {
                    InstantNewGrade();
                }
                if (currentIndex >= numberarray.Length)
                {
                    allGradeEffect[CurrentEndIndex].ifplay = false;
                }
            }
            if (currentIndex >= numberarray.Length && (CurrentEndIndex < allGradeEffect.Count-1 || numberarray.Length == 1))
            {
                if (numberarray.Length > 1 && allGradeEffect[CurrentEndIndex].iffinished)
                {
                    if (ifstopAtStart)
                    {
                        CurrentEndIndex--;
                    }
                    else
                    {
                        CurrentEndIndex++;
                    }
                    allGradeEffect[CurrentEndIndex].ifplay = false;

                }
                // Ending stops the last digit, calls EndAction, and clears ifstartPlay so the
                // callback runs only once.
                if ((ifstopAtStart && CurrentEndIndex <= 0)
                    || (!ifstopAtStart && CurrentEndIndex >= numberarray.Length-1))
                 {
                     allGradeEffect[CurrentEndIndex].ifplay = false;
                     if (EndAction != null)
                     {
                         EndAction();
                     }
                     ifstartPlay = false;
                 }
            }
        }
	}
}
