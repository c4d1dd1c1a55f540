/*
 * Spins a digit sprite through 0 to 9 at a fixed interval and stops it on a target digit. Init
 * starts the spin and the position tween, and Update advances one digit each time middleTime
 * passes. While ifplay is true, each pass through 1 adds to CircleCount; once ifplay is false, the
 * spin ends on targetNumber, the tween is disabled, and the sprite snaps to the x given to
 * resetPos.
 */
using UnityEngine;

public class NewGradeEffect : MonoBehaviour {
    private int circleCount;
    public int CircleCount
    {
        get { return circleCount; }
        set { circleCount = value; }
    }

    [SerializeField]
    private UISprite NumberSprite;

    private TweenPosition mtweenpos;
    /// <summary>
    /// Sprite names are this prefix followed by the current digit.
    /// </summary>
    private string spriteTitle = "defen";

    private int targetNumber;

    private int currentIndex = 0;

    private float targetposx;

    private float middleTime = 0.35f;

    private float currentTotalTime = 0.00f;

    private bool ifFinished;
    public bool iffinished
    {
        get { return ifFinished; }
        set { ifFinished = value; }
    }

    private bool ifPlay;
    public bool ifplay
    {
        get { return ifPlay; }
        set { ifPlay = value; }
    }

    void Awake()
    {
        // The effect starts finished, so Update does nothing until Init runs.
        iffinished = true;
        currentIndex = 0;
        mtweenpos = NumberSprite.gameObject.GetComponent<TweenPosition>();
    }

    public void Init(int targetnum, float middletime)
    {
        middleTime = middletime;
        currentTotalTime = 0.00f;
        CircleCount = 0;
        ifplay = true;
        iffinished = false;
        mtweenpos.PlayForward();
        targetNumber = targetnum;
    }

    public void resetPos(float posx)
    {
        targetposx = posx;
        // Only x changes; the tween keeps its own y and z.
        mtweenpos.from = new Vector3(posx, mtweenpos.from.y, mtweenpos.from.z);
        mtweenpos.to = new Vector3(posx, mtweenpos.to.y, mtweenpos.to.z);
        // The tween restarts only while a spin is running.
        if (!iffinished)
        {
            mtweenpos.ResetToBeginning();
        }
    }

    void Update()
    {
        if (iffinished)
        {
            return;
        }
        currentTotalTime += Time.deltaTime;
        if (currentTotalTime > middleTime)
        {
            // The timer resets to zero instead of subtracting, so each step takes at least
            // middleTime; with 0.35, ten digits take at least 3.5 s.
            currentTotalTime = 0.00f;
            ChangeNum();
        }
    }

    void ChangeNum()
    {
        // The digit wraps from 9 back to 0.
        currentIndex = (currentIndex + 1) % 10;
        NumberSprite.spriteName = spriteTitle + currentIndex.ToString();
        if (ifplay)
        {
            if (currentIndex == 1)
            {
                CircleCount++;
            }
        }
        // Stopping needs ifplay set to false from outside; with target 7 the spin goes on until 7
        // is shown, then the sprite is placed at (targetposx, 0, 0).
        if (!ifplay && currentIndex == targetNumber)
        {
            iffinished = true;
            mtweenpos.enabled = false;
            NumberSprite.transform.localPosition = new Vector3(targetposx, 0, 0);
        }
    }
}
