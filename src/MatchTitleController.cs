/*
 * Drives the arena result panel for an EndPkRsp. Show hides the optional sub-panels, treats the
 * match as won when selfScore is at least score, sets the grade icon, effect and sound, looks the
 * title up by data.title, fills the reward labels and shows the title block. The later steps are
 * separate public entry points: ShowUpgradeRank opens the rank panel, and ShowUpgradeTitle
 * reverses its tween and then shows the title through TitleShow followed by a random appraisal.
 * Those steps read mData and isWin, so Show has to run first.
 */
using UnityEngine;

/// <summary>
/// 竞技场结算的称号提升界面
/// 结算界面也调用该函数
/// </summary>
public class MatchTitleController : MonoBehaviour
{
    public UISprite GradeIcon;
    public GameObject SEffect;  //结算之后的特效

    public UISprite Icon;
    public UILabel TotalPoints;
    //星星
    public ShowStarLevel Stars;

    public GameObject TitleObj;

    //称号和评语之间的切换
    public GameObject AppraiseObj;
    public UILabel Appraise;

    //提升界面
    public UILabel PKPoint;
    public UILabel Gold;
    //PK排名
    public GameObject Prev;
    //rank up animation
    public TweenScale UpgradeUI;
    public UILabel Rank;
    public PKTitleShow TitleShow;

    //Icon
    public string WinStr;
    public string FailStr;

    private bool isWin;

    private Protocols.EndPkRsp mData;


    public void Show(Protocols.EndPkRsp data)
    {
        InitHide();
        mData = data;
        // Ties count as wins: selfScore 100 against score 100 gives isWin true.
        isWin = data.selfScore >= data.score;
        MatchTitleDB titleDB = DatabaseMgr.GetGameDB<MatchTitleDB>();
        // Without the title table all data setup is skipped, but the panel and title block are
        // still shown.
        if (titleDB != null)
        {
            if (GradeIcon && SEffect)
            {
                GradeIcon.spriteName = isWin ? WinStr : FailStr;
                SEffect.SetActive(isWin);
                AudioController.Instance.PlayTriggerSound(isWin ? TriggerSound.Trigger17 : TriggerSound.Trigger19);
                GradeIcon.gameObject.SetActive(true);

                // Rewinding before PlayForward makes the grade icon's scale tween replay on every
                // Show.
                TweenScale tween = GradeIcon.GetComponent<TweenScale>();
                if (tween)
                {
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
            }


            // Returns null when no title has this id; the icon, points, stars and rewards then
            // keep their previous values.
            MatchTitleData titleData = titleDB.GetPKTitleDataById(data.title);
            if (titleData != null)
            {
                if (Icon)
                {
                    Icon.spriteName = titleData.IconName;
                }
                if (TotalPoints)
                {
                    // The points label shows the grade from the response, not a value from the
                    // title row.
                    TotalPoints.text = data.grade.ToString();
                }
                if (Stars != null)
                {
                    Stars.SetStar(titleData.Star);
                }


                // The reward labels are filled only when there is at least one reward; with none,
                // the labels keep their old text.
                if (data.rewards.Count > 0)
                {
                    for (int i = 0; i < data.rewards.Count; ++i)
                    {
                        Protocols.RewardItem item = data.rewards[i];
                        // Only PKPoint and Gold rewards are displayed and other types are ignored;
                        // if a type appears twice, the later value wins.
                        if (item.type == Protocols.RewardType.PKPoint)
                        {
                            if (PKPoint)
                            {
                                PKPoint.text = item.value.ToString();
                            }
                        }
                        else if (item.type == Protocols.RewardType.Gold)
                        {
                            if (Gold)
                            {
                                Gold.text = item.value.ToString();
                            }
                        }
                    }
                }
            }
        }

        gameObject.SetActive(true);
        if (TitleObj)
        {
            TitleObj.gameObject.SetActive(true);
        }
    }

    //各种处理在界面上的显示
    private void InitHide()
    {
        if (AppraiseObj)
        {
            AppraiseObj.SetActive(false);
        }
        if (UpgradeUI)
        {
            UpgradeUI.gameObject.SetActive(false);
        }
        if (TitleShow != null)
        {
            TitleShow.gameObject.SetActive(false);
        }
        if (SEffect)
        {
            SEffect.SetActive(false);
        }
    }


    //当排名与积分都没有提高的时候 直接显示评语文本
    public void ShowAppraise()
    {
        // The appraisal replaces the title block rather than appearing beside it.
        TitleObj.SetActive(false);
        if (Appraise)
        {
            // The int overload of Random.Range excludes the upper bound, so index is 0 to 4 and
            // the key becomes, for example, MatchWin3 or MatchFail0.
            int index = Random.Range(0, 5);

            Appraise.text = isWin ? GameConstDB.Instance.GetConstByKey(string.Format("MatchWin{0}", index)) :
                GameConstDB.Instance.GetConstByKey(string.Format("MatchFail{0}", index));
        }
        AppraiseObj.SetActive(true);
    }

    //按提升
    public void ShowUpgradeRank()
    {
        AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger16);
        if (Rank && Prev)
        {
            string str = string.Empty;
            // Ranks below ShowRankNum are shown as a number with Prev hidden, otherwise as a
            // percentage with Prev shown; with ShowRankNum 100, rank 42 shows "42", while rank 150
            // with percent 12 shows "12%".
            if (mData.rank < MatchController.Instance.ShowRankNum)
            {
                Prev.SetActive(false);
                str = mData.rank.ToString();
            }
            else
            {
                Prev.SetActive(true);
                str = mData.percent + "%";
            }
            Rank.text = str;
        }
        UpgradeUI.gameObject.SetActive(true);
    }

    public void ShowUpgradeTitle()
    {
        // ShowUpgradeTitleAnim runs when the reverse play of the rank panel tween finishes.
        UpgradeUI.AddOnFinished(ShowUpgradeTitleAnim);
        UpgradeUI.PlayReverse();
    }

    public void CloseRankUpUI()
    {
        // Plays the same tween backwards without registering the title step, so the rank panel
        // closes with no title reveal.
        UpgradeUI.PlayReverse();
    }

    public void ShowUpgradeTitleAnim()
    {
        // Order: hide the rank panel, show the title with its star-up animation, then swap the
        // title block for the appraisal.
        HideUpgradeTitle();
        TitleShow.Show(mData.title, true);
        ShowAppraise();
    }

    public void HideUpgradeTitle()
    {
        UpgradeUI.gameObject.SetActive(false);
    }

    public void HideTitleShow()
    {
        TitleShow.gameObject.SetActive(false);
    }
}
