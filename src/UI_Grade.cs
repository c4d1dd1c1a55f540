/*
 * Drives the result screen shown after a match, for both a scenario level and a guild level, under
 * the direction of a GradeController. InitUi must run first: it resets every widget, caches the
 * tweens used later, and loads the score bar. When the score bar finishes filling, it hands
 * control back to the controller through ShowStyleScore. The controller then calls the Show
 * methods here and opens phase marks 2, 3 and 4 in turn. Clicks on those marks and on the again or
 * skip buttons route straight back to the controller. scoreGrade, isShowAgainBtn and NeedShareBtn
 * carry state between these calls.
 */
using Library.Share;
using System.Collections.Generic;
using System.Threading;

using AssetManage;

using Otome.SocialDatas;
using Protocols;
using UnityEngine;

public class UI_Grade : MonoBehaviour
{
    [SerializeField]
    private ShareButton shareBtn;
    /// <summary>
    /// InitUi sets this to true, and OpenMark(4) reads it to decide whether the share button
    /// appears, so a caller must change it after InitUi for the change to last.
    /// </summary>
    public bool NeedShareBtn;
    [SerializeField]
    private GradeController mLogicCtrl;
    [SerializeField]
    private GameObject scoreBarPosition;

    /// <summary>
    /// Maximum of the score bar, used only when the controller supplies no grade thresholds.
    /// </summary>
    [SerializeField]
    private int SCORE_BAR_MAX = 100000;

    private const string SCORE_BAR_NAME = "OtomeScoresBar";

    private const string BACKGROUND_NAME = "MatchBGMatching";

    /// <summary>
    /// Instance loaded in InitUi, so ScoreBarAddScore and HideFristPhase need InitUi to have run
    /// first.
    /// </summary>
    private OtomeScoresBar otomeScoreBar;
    /// <summary>
    /// Last grade drawn on the left sprite, starting at F, so a first ShowLeftGrad(F) plays
    /// nothing; InitUi does not reset it.
    /// </summary>
    private Protocols.ScoreGrade scoreGrade = Protocols.ScoreGrade.F;
    [SerializeField]
    private UILabel levelName;
    [SerializeField]
    private UI_SpriteNumberController totalScore;
    [SerializeField]
    private MatchStyleScoreShow styleScoreShow;
    [SerializeField]
    private UISprite englishRemarks;
    [SerializeField]
    private GameObject englishGradeEffect;
    /// <summary>
    /// These tween references are filled by InitUi and are null before it runs.
    /// </summary>
    private TweenPosition styleScoreTweenPosition;
    private TweenAlpha styleScoreTweenAlpha;
    [SerializeField]
    private UISprite rightGrade;
    [SerializeField]
    private UISprite leftGrade;
    [SerializeField]
    private GameObject leftGradeChangeEffect;
    private TweenScale leftGradeTweenScale;
    [SerializeField]
    string SGradeChangeEffect = "effect_ui_37";
    [SerializeField]
    private UILabel petRemarks;
    [SerializeField]
    private GameObject characterLevel;
    [SerializeField]
    private UILabel addExp;
    [SerializeField]
    private UILabel addGold;
    [SerializeField]
    private UI_SpriteNumberController levelCtr;
    [SerializeField]
    public OtomeExpBar expSlider;
    [SerializeField]
    public UILabel expDisparity;
    [SerializeField]
    private GameObject markPahse2;
    [SerializeField]
    private GameObject markPahse3;
    [SerializeField]
    private GameObject markPahse4;
    [SerializeField]
    private GameObject againButton;
    public GameObject skipGo;

    public GameObject skipTips;

    [SerializeField]
    private UI_SpriteNumberController skipLevelCtr;

    [SerializeField]
    private UI_SpriteNumberController skipVipCtr;

    [SerializeField]
    private MatchStyleScoreShow[] smallStyleScore;
    [SerializeField]
    private Animation styleAnim;
    /// <summary>
    /// Decides whether OpenMark(4) shows the again button; InitUi sets it to true and
    /// UpdateRestartBtnInfo overrides it.
    /// </summary>
    bool isShowAgainBtn = false;

    public GameObject ScenarioUi;

    /// <summary>
    /// When false, ShowStyleDisappear only broadcasts, and the fade waits for an explicit
    /// ContinueStyleDisappear call.
    /// </summary>
    public bool IsContinueStyleDisappear = true;

    /// <summary>
    /// Records the prefab names loaded here so that OnDestroy can unload them.
    /// </summary>
    AssetNameCache assetCache = new AssetNameCache();

    public void InitScenearioUI()
    {
        this.ScenarioUi.SetActive(true);
        SociatyUi.SetActive(false);
    }
    /// <summary>
    /// Resets the screen through InitUi and takes the level name from LevelDB; if the database is
    /// missing or the id is unknown, the previous name text stays.
    /// </summary>
    public void InitScenario(int curLevelId)
    {
        this.ScenarioUi.SetActive(true);
        SociatyUi.SetActive(false);
        this.InitUi();
        if (SingletonVirtualDataBase<LevelDB>.Instance != null)
        {
            LevelData item = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(curLevelId);
            if (item != null)
            {
                levelName.text = item.LevelName;
            }
        }
        else
        {
            Logger.LogError("LevelDB is not load");
        }

    }
    /// <summary>
    /// Callbacks are registered before AddExp so that the bar can fire them while it animates the
    /// gain.
    /// </summary>
    public void AddExp(int exp, System.Action onFinish, System.Action onUpgrade = null)
    {
        if (!characterLevel.activeSelf)
        {
            characterLevel.SetActive(true);
        }
        if (expSlider != null)
        {
            expSlider.SetOnFinish(onFinish);
            expSlider.SetOnUpgrade(onUpgrade);
            expSlider.AddExp(exp);
        }
        else
        {
            Logger.LogError("expSlider is null");
        }
    }
    #region 社团
    //社团icon
    public UISprite SociatyIcon;
    //社团的进度条
    public GameObject SociatyUi;
    public UISlider SociatyScoreValue;
    public UILabel SociatySliderLab;
    public UILabel GuildTokenLab;
    public UILabel GuildStoneLab;
    //社团的初始化
    public void InitSociatyGradeUI(int curLvelId)
    {
        this.InitUi();
        ScenarioUi.SetActive(false);
        SociatyUi.SetActive(true);
        SociatyLevelData data = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(curLvelId);
        SociatyNetDatas network = NetDataMgr.GetNetData<SociatyNetDatas>();
        SociatyIcon.spriteName = network.MySociatyInfo.BadgeName;
        if (data != null)
        {
            levelName.text = !string.IsNullOrEmpty(data.Name) ? data.Name : "未填入关卡名字 id　is  " + curLvelId;
        }
    }
    public void InitSociatyGuildToken(int guildToken, int guildStone)
    {
        GuildTokenLab.text = guildToken.ToString();
        GuildStoneLab.text = guildStone.ToString();
    }
    /// <summary>
    /// Fills the guild slider with the ratio of the two scores, e.g. 30 of 120 gives 0.25; the
    /// label text comes from a constant format with two placeholders.
    /// </summary>
    public void InitSociatySlider(int nowSocre, int totalScore)
    {
        if (!characterLevel.activeSelf)
        {
            characterLevel.SetActive(true);
        }
        SociatyScoreValue.value = (float)nowSocre / (float)totalScore;
        SociatySliderLab.text = string.Format(GameConstDB.Instance.GetConstByKey("TotalLiLianPoints"), nowSocre, totalScore);
    }
    #endregion
    private void OnDestroy()
    {
        assetCache.UnloadAll();
    }

    #region UI 信息

    /// <summary>
    /// Returns every widget to its hidden or initial state and rebuilds the score bar, so it can be
    /// called again for each new grade screen.
    /// </summary>
    public void InitUi()
    {
        this.isShowAgainBtn = true;
        this.NeedShareBtn = true;
        BackgroundManager.Show(BACKGROUND_NAME);
        this.styleScoreTweenPosition = styleScoreShow.GetComponent<TweenPosition>();
        this.styleScoreTweenAlpha = styleScoreShow.GetComponent<TweenAlpha>();
        this.leftGradeTweenScale = leftGrade.GetComponent<TweenScale>();
        this.styleScoreTweenPosition.enabled = false;
        this.styleScoreTweenAlpha.enabled = false;
        this.leftGradeTweenScale.enabled = false;
        styleScoreShow.gameObject.SetActive(false);
        leftGradeChangeEffect.SetActive(false);

        // Caching right after loading lets OnDestroy unload the prefab.
        otomeScoreBar = ResourceMgr.LoadAsset<OtomeScoresBar>(AssetManage.AssetType.Prefab, SCORE_BAR_NAME);
        assetCache.Cache(AssetType.Prefab, SCORE_BAR_NAME);
        otomeScoreBar.transform.parent = scoreBarPosition.transform;
        otomeScoreBar.transform.localPosition = Vector3.zero;
        otomeScoreBar.transform.localScale = Vector3.one;
        // The bar's maximum is the first threshold plus 20 percent, e.g. 50000 becomes 60000,
        // which leaves room past that mark.
        if (mLogicCtrl.GradeMinScore != null && mLogicCtrl.GradeMinScore.Length > 0)
        {
            otomeScoreBar.SetMaxScore(mLogicCtrl.GradeMinScore[0] * 1.2f);
        }
        else

            otomeScoreBar.SetMaxScore(SCORE_BAR_MAX);
        // When the bar finishes, control passes to the controller, which goes on to ShowStyleScore
        // here.
        otomeScoreBar.SetOnFinish(new System.Action(this.mLogicCtrl.ShowStyleScore));

        totalScore.ShowNumber(0);
        // Rewinding lets ShowRightGrade play the total score move again from its start.
        totalScore.GetComponent<TweenPosition>().ResetToBeginning();
        englishRemarks.transform.parent.gameObject.SetActive(false);
        englishGradeEffect.SetActive(false);
        // Optional references are tested with Unity's object truthiness, so unassigned ones are
        // simply skipped.
        if (rightGrade)
        {
            rightGrade.gameObject.SetActive(false);
        }

        if (petRemarks)
        {
            petRemarks.gameObject.SetActive(false);
        }

        if (markPahse2)
        {
            markPahse2.SetActive(false);
        }
        if (markPahse3)
        {
            markPahse3.SetActive(false);
        }
        if (markPahse4)
        {
            markPahse4.SetActive(false);
        }
        if (againButton)
        {
            againButton.SetActive(false);
        }

        if (shareBtn)
        {
            shareBtn.Show(false);
        }

        if (skipGo) {
            skipGo.SetActive(false);
        }

        if (styleAnim)
        {
            this.StopAtBeginning(styleAnim);
        }
    }

    /// <summary>
    /// Play, Rewind and Sample apply the first frame's pose, and Stop then halts the clip, which
    /// leaves the object posed at its start without running.
    /// </summary>
    void StopAtBeginning(Animation anim)
    {
        anim.Play();
        anim.Rewind();
        anim.Sample();
        anim.Stop();
    }

    public void UpdateRestartBtnInfo(bool isShow)
    {
        this.isShowAgainBtn = isShow;
    }

    /// <summary>
    /// Writes the level and VIP numbers only when the tips object is assigned; each counter is
    /// optional on its own.
    /// </summary>
    public void ShowSkipTips(int level, int vip)
    {
        if (skipTips != null)
        {
            if (skipLevelCtr)
            {
                skipLevelCtr.ShowNumber(level);
            }

            if (skipVipCtr)
            {
                skipVipCtr.ShowNumber(vip);
            }
        }
    }

    /// <summary>
    /// Pairs score[i] with style[i], and each slot past the shorter list is hidden; e.g. 5 slots, 3
    /// scores and 2 styles show slots 0 and 1 and hide slots 2 to 4.
    /// </summary>
    public void SetSmallStyleScore(List<int> score, List<EItemNomarlStyle> style)
    {
        for (int i = 0; i < smallStyleScore.Length; i++)
        {
            if (score.Count > i && style.Count > i)
            {
                smallStyleScore[i].SmallShow(score[i], style[i]);
            }

            else
            {
                smallStyleScore[i].gameObject.SetActive(false);
            }
        }
    }

    public void PlaySmallStyleAnim()
    {
        if (styleAnim)
        {
            styleAnim.enabled = true;
            styleAnim.Play();
        }
    }

    /// <summary>
    /// Broadcasts itself so that novice-guide listeners can step in before the style score fades.
    /// </summary>
    public void ShowStyleDisappear()
    {
        Messenger<MsgNovice>.Broadcast<UI_Grade>(MsgNovice.GradeStyleScoreShowed, this);

        if (this.IsContinueStyleDisappear)
        {
            this.ContinueStyleDisappear();

        }
    }

    /// <summary>
    /// Restarts the alpha tween from its beginning, which fades out the style score.
    /// </summary>
    public void ContinueStyleDisappear()
    {

        styleScoreTweenAlpha.ResetToBeginning();
        styleScoreTweenAlpha.PlayForward();
    }

    public void HideEnglishRemarks()
    {
        if (englishRemarks)
        {
            englishRemarks.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when the grade is unchanged; otherwise it swaps the sprite by the enum name and
    /// replays the scale tween.
    /// </summary>
    public void ShowLeftGrad(Protocols.ScoreGrade grade)
    {

        if (grade != scoreGrade)
        {
            leftGrade.spriteName = grade.ToString();
            // Turning the effect off and then on restarts it even when it is already active.
            leftGradeChangeEffect.SetActive(false);
            leftGradeChangeEffect.SetActive(true);
            if (grade == Protocols.ScoreGrade.S)
            {
                // For S, the effect is loaded once the scale tween finishes and is parented at the
                // sprite's centre.
                leftGradeTweenScale.SetOnFinished(
                    delegate()
                    {
                        var obj = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, SGradeChangeEffect);
                        obj.transform.parent = leftGradeTweenScale.transform;//设置父物体后子物体的坐标调整到和父物体一致
                        obj.transform.localPosition = Vector3.zero;
                    }
                    );

            }
            leftGradeTweenScale.ResetToBeginning();
            leftGradeTweenScale.PlayForward();
            // Stored so that a repeat call with the same grade does not replay the change.
            this.scoreGrade = grade;
        }
    }

    /// <summary>
    /// Resetting the alpha tween puts the style score back to its start state before the slide-in
    /// tween plays.
    /// </summary>
    public void ShowStyleScore(int score, Protocols.EItemNomarlStyle style)
    {
        styleScoreShow.gameObject.SetActive(true);
        this.styleScoreShow.Show(score, style);
        styleScoreTweenAlpha.ResetToBeginning();
        styleScoreTweenPosition.ResetToBeginning();
        styleScoreTweenPosition.PlayForward();
    }

    public void ScoreBarAddScore(int score)
    {
        otomeScoreBar.AddScore(score, 1);
    }

    public void SetTotalScore(int score)
    {
        totalScore.ShowNumberWhitProcess(score);
    }

    /// <summary>
    /// Hides the score bar, left grade, style score and skip button, which ends the scoring phase
    /// of the screen.
    /// </summary>
    public void HideFristPhase()
    {
        otomeScoreBar.gameObject.SetActive(false);
        leftGrade.gameObject.SetActive(false);
        styleScoreShow.gameObject.SetActive(false);
        skipGo.SetActive(false);
    }

    #region remarks 相关

    [SerializeField]
    float englishGradeDelayTime = 0.9f;
    public void ShowEnglishRemarks(Protocols.ScoreGrade grade)
    {

        if (englishRemarks)
        {
            Timer.RegSchedule(englishGradeDelayTime, () => { englishGradeEffect.SetActive(true); }, false);
            englishRemarks.transform.parent.gameObject.SetActive(true);
            // The sprite name is the grade's enum name plus a suffix, e.g. S gives "S-Remarks".
            englishRemarks.spriteName = grade + "-Remarks";
        }
    }
    #endregion

    /// <summary>
    /// Plays the right grade scale tween together with the total score move that InitUi rewound.
    /// </summary>
    public void ShowRightGrade(Protocols.ScoreGrade grade)
    {
        rightGrade.gameObject.SetActive(true);
        rightGrade.spriteName = grade.ToString();
        rightGrade.GetComponent<TweenScale>().PlayForward();
        totalScore.GetComponent<TweenPosition>().PlayForward();
    }

    public void ShowPetRemarks(string remarks)
    {
        if (petRemarks != null)
        {
            petRemarks.text = remarks;
            petRemarks.gameObject.SetActive(true);
        }

    }

    public void UpgradeLevel(int level)
    {
        levelCtr.ShowNumber(level);
    }

    public void ShowExpDisparty(int exp)
    {
        expDisparity.gameObject.SetActive(true);
        // The needed experience is put into a constant format string.
        expDisparity.text = string.Format(GameConstDB.Instance.GetConstByKey("NeedUpgradeExp"), exp);
    }

    /// <summary>
    /// Phases 2 and 3 only show their mark; phase 4 also shows the again button when allowed, the
    /// share button according to NeedShareBtn, and hides the small style animation. Any other value
    /// does nothing.
    /// </summary>
    public void OpenMark(int pahse)
    {
        if (pahse == 2)
        {
            markPahse2.gameObject.SetActive(true);
        }
        else if (pahse == 3)
        {
            markPahse3.gameObject.SetActive(true);
        }
        else if (pahse == 4)
        {
            if (isShowAgainBtn)
            {
                againButton.gameObject.SetActive(true);
            }

            if (shareBtn)
            {
                shareBtn.Show(this.NeedShareBtn);
            }

            if (styleAnim)
            {
                styleAnim.gameObject.SetActive(false);
            }

            markPahse4.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// With isHide left true the panel stays hidden until AddExp, CharacterLevelAddExp or
    /// InitSociatySlider shows it.
    /// </summary>
    public void InitCharacterLevel(int level, int maxExp, int currexp, int addexp, int gold, bool isHide = true)
    {
        levelCtr.ShowNumber(level);
        addExp.text = "+" + addexp;
        addGold.text = "+" + gold;
        InitExpBar(maxExp, currexp);
        expDisparity.gameObject.SetActive(false);
        if (isHide)
        {
            characterLevel.SetActive(false);
        }
    }
    private void InitExpBar(int maxExp, int currentExp)
    {

        InitScenarioExpBar(maxExp, currentExp);
    }
    private void InitScenarioExpBar(int maxExp, int currentExp)
    {

        if (expSlider != null)
        {
            // maxExp is set before SetExp so that the current value is measured against the new
            // maximum.
            expSlider.maxExp = maxExp;
            expSlider.SetExp(currentExp);
        }
        else
        {
            Logger.LogError("expSlider is null");
        }
    }
    public void CharacterLevelAddExp()
    {
        if (!characterLevel.activeSelf)
        {
            characterLevel.SetActive(true);
        }
    }
    #endregion

    #region 按钮点击

    /// <summary>
    /// Closes phase 2 and the remarks, then lets the controller show the experience gain.
    /// </summary>
    public void OnClickMark2()
    {
        markPahse2.gameObject.SetActive(false);
        englishRemarks.gameObject.SetActive(false);
        mLogicCtrl.ShowAddExp();
    }

    public void OnClickMark3()
    {
        markPahse3.gameObject.SetActive(false);
        // While the novice guide runs, the rank-up is skipped and the reward is received at once;
        // otherwise the reward waits until the rank-up ends.
        if (NoviceMgr.Instance.IsNoviceRuning)
        {
            mLogicCtrl.ReceiveReward();
        }
        else
        {
            mLogicCtrl.ShowRankUp(new System.Action(mLogicCtrl.ReceiveReward));
        }

    }

    public void OnClickMark4()
    {
        markPahse3.gameObject.SetActive(false);
        // Hands the end of the grade screen to the controller.
        mLogicCtrl.DoGradeFinish();
    }

    #region 再玩一次按钮

    public void OnClickAgain()
    {
        // The restart itself is handled by the controller.
        mLogicCtrl.OnRestartClicked();
    }

    #endregion

    #region 跳过按钮

    public void OnClickSkip() {
        // The skip itself is handled by the controller.
        mLogicCtrl.SkipGrade();
    }

    #endregion

    #endregion
}
