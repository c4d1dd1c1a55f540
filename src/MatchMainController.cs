/*
 * Draws the match main panel from an EnterPkRsp: Show fills the optional labels, refreshes the
 * times counter and buy button, hides the matching panel, sets the background and keeps the data
 * in mData for the button handlers. With zero times left, starting a match opens the purchase
 * dialog instead, whose confirmation checks the diamond balance before sending a buy request. Rank
 * text, special background and camera come through MatchController.Instance, so that controller
 * must exist first.
 */
using UnityEngine;
using Protocols;

public class MatchMainController : MonoBehaviour
{
    public string BackgroundName = "Match_BG_Normal";

    public UILabel SeasonTime;
    public UILabel CurrentRank;
    public UILabel PKPoint;
    public UILabel ComboWin;
    public UILabel MatchTimes;
    public UILabel Countdown;
    public UILabel CurrentTheme;
    public UILabel ThemeDescribe;
    public GameObject BuyTimes;
    public PKTitleShow TitleShow;
    public PKMatchingController MatchingUI;
    EnterPkRsp mData;
    string MONTH;
    string DAY;
    public GameObject Matchbtn;

    private double mMatchcountdownDelta = 0;
    private bool showCountDown = false; 

    void Start()
    {
        // Missing constants become empty strings rather than null.
        MONTH = GameConstDB.Instance.GetConstByKey("MatchMonth") == null ? string.Empty : GameConstDB.Instance.GetConstByKey("MatchMonth");
        DAY = GameConstDB.Instance.GetConstByKey("MatchDay") == null ? string.Empty : GameConstDB.Instance.GetConstByKey("MatchDay");
        TweenScale tweener = GlobalFunc.ShowScaleEffect(Matchbtn);
        tweener.enabled = true;
    }

    public void Show(EnterPkRsp data)
    {
        mData = data;
        if (CurrentTheme)
        {
            CurrentTheme.text = data.theme;
        }
        if (ThemeDescribe)
        {
            ThemeDescribe.text = data.themeDesc;
        }
        if (PKPoint)
        {
            PKPoint.text = data.grade.ToString();
        }
        if (ComboWin)
        {
            ComboWin.text = data.combo.ToString();
        }
        if (CurrentRank)
        {
            CurrentRank.text = MatchController.Instance.GetRankShowText();
        }
        if (SeasonTime)
        {
            MONTH = GameConstDB.Instance.GetConstByKey("MONTH");
            DAY = GameConstDB.Instance.GetConstByKey("MatchDay");
            // Example: a season from March 1 to April 30 gives "3", MONTH, "1", DAY, " - ", "4",
            // MONTH, "30", DAY joined in order.
            SeasonTime.text = data.seasonBegin.Month + MONTH + data.seasonBegin.Day + DAY
                           + " - " + data.seasonEnd.Month + MONTH + data.seasonEnd.Day + DAY;
        }
        if (TitleShow != null)
        {
            TitleShow.Show(data.title, false);
        }

        UpdateMatchTimes(data);
        if (MatchingUI != null)
        {
            MatchingUI.gameObject.SetActive(false);
        }
        BackgroundManager.SetBackground(BackgroundName);
        MatchController.Instance.SpecialBG.HideAll();
        gameObject.SetActive(true);
    }

    private void Update()
    {
    }

    private void UpdateMatchTimer(float deltaTime)
    {
        if (showCountDown)
        {
            // Zero means the timer has run out or was never set, so the label is left as is.
            if (mMatchcountdownDelta == 0)
            {
                return;
            }

            mMatchcountdownDelta -= deltaTime;

            // Clamped so the final frame shows 00:00 rather than a negative time.
            if (mMatchcountdownDelta < 0)
            {
                mMatchcountdownDelta = 0;
            }

            int minutes = 0;
            int seconds = 0;

            // Example: 125.4 seconds left gives minutes 2 and seconds 5, shown as "02:05".
            minutes = (int)(mMatchcountdownDelta / 60);
            seconds = (int)(mMatchcountdownDelta % 60);

            Countdown.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        }        
    }

    public void UpdateMatchTimes(EnterPkRsp data)
    {
        if (MatchTimes)
        {
            MatchTimes.text = data.pkTimes + "/" + data.pkMaxTimes;
        }

        // One flag drives both the countdown and the buy button: 3/5 times shows them, 5/5 hides
        // them.
        if (data.pkTimes >= data.pkMaxTimes)
        {
            showCountDown = false;
        }
        else
        {
            showCountDown = true;
        }

        if (BuyTimes)
        {
            BuyTimes.SetActive(showCountDown);
        }
    }

    public void OnStartMatchClick()
    {
        
        // Needs mData from Show; with no times left the purchase dialog opens in place of
        // matching.
        if (mData.pkTimes == 0)
        {
            OnAddTimesClick();
            return;
        }
        if (MatchingUI != null && TitleShow != null)
        {
            MatchController.Instance.CameraCtrl.SetCamera(true);
            TitleShow.gameObject.SetActive(false);
            MatchingUI.Show();
        }
    }

    public void OnAddTimesClick()
    {
        if (mData == null)
            return;

        int buyMaxTimes = mData.buyMaxTimes;
        OtomeVipData.VipPrivilegeData privilege = GameMainController.Instance.NowVipPrivilegeData;
        // VIP privilege raises the purchase cap. Example: cap 3, bonus 2, 1 bought, price 50 gives
        // format arguments 50, 1, 4, 5.
        buyMaxTimes += (privilege == null) ? 0 : privilege.AddBuyPkTimes;

        string tips = string.Format(GameConstDB.Instance.GetConstByKey("BuyMatchTimesInfo"), mData.buyPrice, 
                                                                                                    1,
                                                                                                    buyMaxTimes - mData.buyTimes,
                                                                                                    buyMaxTimes);
        TipsManager.Instance.ShowTips(TipsType.YesNo, tips, SendBuyTimes);
    }

    void SendBuyTimes()
    {
        // Balance is checked locally first; the server reply is handled by
        // MatchController.OnAddTimesRsp.
        if (GlobalFunc.CheckTokenBalance(RewardType.Diamond, mData.buyPrice))
        {
            BuyPkTimesReq pkMatchReq = new BuyPkTimesReq();
            NetworkLogic.SendProto(pkMatchReq, false);
        }
        else
        {
            GlobalFunc.DoTokenNotEnough(RewardType.Diamond);
        }
        
    }

    public void OnDressingClick()
    {
        // Opens the bag scene with the PK dress-up decorator, passing the current data and the
        // matching panel's opponent name, then reports a StartPK statistic with the player's
        // level.
        SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Bag, new BagCtrl.BagPkDressUpDecorator(), mData, MatchingUI.OpponentName);
        GameMainController mainCtrl = GameMainController.Instance;
        AllStatisticsReq req = new AllStatisticsReq();
        req.request = AllStatistics.StartPK;
        req.level = mainCtrl.MainActorAttr.Level;
        NetworkLogic.SendProto(req, false);
    }
}
