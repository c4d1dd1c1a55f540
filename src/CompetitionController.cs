/*
 * Drives one competitor's score panel during a match. Init resets the effects, labels and score
 * bar, places the given model at PositionTrans and shows the running score label. UpdateScores
 * adds each gain to a running total and plays a popup for it. It keeps the gain so that
 * ShowScoreBar can push it into the bar and refresh the score text. HidTempScore hides the popup
 * and starts the fly tween. ShowTotalScore swaps the running label for the final total display.
 */
using UnityEngine;
using Protocols;

public class CompetitionController : MonoBehaviour
{
    public UILabel PlayerName;

    public UILabel Score;
    private TweenScale scoreText;
    public MatchTotalScoreShow TotalScore;

    public ScoreBar ScoreBar;

    public Transform PositionTrans;

    public TweenPosition TempScore;

    public GameObject DisappearEffect;
    public TweenPosition FlyEffect;

    /// <summary>
    /// Running total of all gains since Init, shown by ShowScoreText.
    /// </summary>
    private int currentPoint;

    /// <summary>
    /// Holds only the most recent gain, because UpdateScores overwrites it, so ShowScoreBar adds
    /// just the last one to the bar; e.g. gains of 10 then 5 leave currentPoint 15 and
    /// increasePoint 5.
    /// </summary>
    private int increasePoint;

    public void Init(GameObject target, string name, int totalScore)
    {
        if (DisappearEffect)
            DisappearEffect.SetActive(false);
        if (FlyEffect)
            FlyEffect.gameObject.SetActive(false);

        if (PlayerName)
            PlayerName.text = name;

        currentPoint = 0;

        if (Score)
        {
            // The label's scale tween is cached and disabled, so the label stays still until
            // ShowScoreText restarts it.
            scoreText = Score.GetComponent<TweenScale>();
            scoreText.enabled = false;
            Score.text = "0";
        }

        if (ScoreBar != null)
        {
            ScoreBar.Init(totalScore);
        }

        if (target && PositionTrans)
        {
            target.transform.position = PositionTrans.position;
            target.transform.localRotation = PositionTrans.localRotation;
        }

        if (TempScore)
            TempScore.gameObject.SetActive(false);

        // The panel starts in running mode, with the score label visible and the total display
        // hidden.
        SetScore(false);

        gameObject.SetActive(true);
    }

    public void UpdateScores(int score, EItemNomarlStyle style)
    {
        // The label text is not touched here; it changes only when ShowScoreText runs.
        currentPoint += score;

        increasePoint = score;

        if (TempScore)
        {
            TempScore.gameObject.SetActive(true);
            TempScore.GetComponent<MatchStyleScoreShow>().Show(score, style);
            // Rewinding before PlayForward lets the popup replay for every gain, even if the
            // previous run is still playing or has ended.
            TempScore.ResetToBeginning();
            TempScore.PlayForward();
        }
    }

    public void ShowTotalScore(bool isWin, int score)
    {
        SetScore(true);

        // Both must be assigned, or the final score is not shown even though SetScore has already
        // switched the labels.
        if (TotalScore && ScoreBar)
        {
            ScoreBar.ShowScore(score);
            TotalScore.Show(isWin, score);
        }
    }

    void SetScore(bool isTotal)
    {
        // The labels are toggled only when both exist, so one is shown and the other hidden, or
        // neither changes.
        if (Score && TotalScore)
        {
            Score.gameObject.SetActive(!isTotal);
            TotalScore.gameObject.SetActive(isTotal);
        }
    }

    //隐藏
    public void Hide()
    {
        DisappearEffect.SetActive(false);
        TempScore.ResetToBeginning();
        TempScore.gameObject.SetActive(false);

        FlyEffect.ResetToBeginning();
        FlyEffect.gameObject.SetActive(false);
    }

    //隐藏临时分数
    void HidTempScore()
    {
        DisappearEffect.SetActive(false);

        TempScore.gameObject.SetActive(false);

        // Turning the effect off before turning it on re-enables it even if it was still active
        // from the previous gain.
        DisappearEffect.SetActive(true);

        ShowFlyEffect();

        AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger14);
    }

    /// <summary>
    /// 显示飞行特效
    /// </summary>
    public void ShowFlyEffect()
    {
        if (FlyEffect)
        {
            FlyEffect.ResetToBeginning();
            FlyEffect.gameObject.SetActive(true);
            FlyEffect.PlayForward();
        }
    }

    //显示scoreBar
    public void ShowScoreBar()
    {
        // FlyEffect is required too, because its object is hidden here before the bar and the text
        // update.
        if (ScoreBar != null && FlyEffect)
        {
            FlyEffect.gameObject.SetActive(false);
            ScoreBar.ShowScore(increasePoint);
            ShowScoreText();
        }
    }

    //显示scoreText
    void ShowScoreText()
    {
        if (Score && scoreText)
        {
            scoreText.ResetToBeginning();
            scoreText.PlayForward();
            // The text is set after the tween restarts, so the new total appears as the pop
            // animation begins.
            Score.text = currentPoint.ToString();
        }
    }
}
