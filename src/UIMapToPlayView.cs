/*
 * Drives the level-entry dialog on the map. It shows a level's name, stamina cost, remaining daily
 * attempts, grade and possible rewards, and offers single sweep, multi-sweep, entering the level
 * and buying extra attempts. InitPage must run first: it builds the reward grid helper, hides the
 * dialog and caches the diamond price. ShowPage then stores the level data, redraws through
 * ReshowPage and requests the leaderboard, which ShowRankList displays. For levels that allow
 * multi-sweep, a stamina handler is registered on each redraw, and DetachTag removes it when the
 * dialog hides or the level is entered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocols;
using RoleCreation;
using OtomeVipData;
/// <summary>
/// 地图Ui关卡进入界面的控制器
/// </summary>
public class UIMapToPlayView : MonoBehaviour {

   /// <summary>
   /// May be left unassigned; every rank call checks it for null first.
   /// </summary>
   public LevelRankController RankCtrl;

   public UIToggle TotalToggle;
   public UIToggle FriendToggle;

   //基本信息区域
   [SerializeField]
   private UILabel levelName;//关卡名字

   [SerializeField]
   private UIMapBuyTimesView buyPassTimeView;//购买扩展次数的UI界面
   [SerializeField]
   private UILabel QuckPassTimeLab;//几次扫荡的提示语
   [SerializeField]
   private UISprite LevelEvaluate;//关卡评级

   //我有几率获得获得列表
   [SerializeField]
   private UIGrid PerhapsGetGrid;//可能获得奖励的背包格
   [SerializeField]
   private UIScrollView perhapsGetScrollView;
   [SerializeField]
   private UILabel costStaminaLab;//单次体力消耗

   [SerializeField]
   private UILabel remainTimeLab;//扩展关卡剩余的次数
   [SerializeField]
   private GameObject CannotQuickPassDes;//不能量化通关的特效

   [SerializeField]
   private GameObject CanQuickPassBtns;//可以扫荡的按钮组


   [SerializeField]
   private UI_MapItem mapItemPrefab;

   /// <summary>
   /// Handed to the grid helper in InitPage together with the cell prefab and the grid.
   /// </summary>
   List<UI_MapItem> temporyMallItems = new List<UI_MapItem>();
   /// <summary>
   /// Diamond price of one attempt purchase, read from the constant table in InitPage;
   /// ConfirmBuyLevelExpandTimes compares the player's diamonds against it.
   /// </summary>
   int CostPrice;

   //体力不足快捷购次数的面板
   [SerializeField]
   private UIMapBuyTimesView buyTimesView;
   [SerializeField]
   private GameObject timesRemainObject;//显示次数剩余的UI对象.高级关卡或者支线关卡才使用次UI
   [SerializeField]
   private GameObject TenTimesBtn;//快捷10次的按钮
   [SerializeField]
   private GameObject addStaminaBtn;//增加购买关卡次数的按钮

   string titleFormat = "{0}  {1}";
   string gradeTitle = "guanka-{0}";

   /// <summary>
   /// Built in InitPage and null before that, so RefreshDeatilPage depends on InitPage having run.
   /// </summary>
   GridShowInfo<UI_MapItem, MapAwardItemData> perhapsGetGridInfo;

   #region Ui关卡的数据
   LevelPlayDetailData levelDetailData;
   #endregion

   #region 排行榜相关

   /// <summary>
   /// Last leaderboard reply, kept so the tab handlers can switch between the total and friend
   /// lists without sending a new request; null until the first reply.
   /// </summary>
   Protocols.LevelLeaderboardRsp levelRankData;

   public void ShowRankList(Protocols.LevelLeaderboardRsp data)
   {
      levelRankData = data;

      // Each new reply forces the total tab on and shows the total list, whichever tab was
      // selected before.
      if (RankCtrl != null && TotalToggle)
      {
         TotalToggle.value = true;
         RankCtrl.ShowTotalRank(data.grossList);
      }
   }

   public void OnTotalClick()
   {
      // Returning while the toggle is off means only the tab being switched on redraws the list.
      if (TotalToggle && !TotalToggle.value)
         return;

      if (levelRankData != null && RankCtrl != null)
      {
         RankCtrl.ShowTotalRank(levelRankData.grossList);
      }
   }

   public void OnFriendClick()
   {
      if (FriendToggle && !FriendToggle.value)
         return;

      if (levelRankData != null && RankCtrl != null)
      {
         RankCtrl.ShowFriendRank(levelRankData.friendList);
      }
   }

   #endregion

   /// <summary>
   /// UI关卡页面初始化
   /// </summary>
   public void InitPage()
   {
      // Public so code outside this class can report a multi-sweep count; here it routes into
      // OnPlayTenceRsp.
      OnQuickTenceRsp = new Action<int>(OnPlayTenceRsp);
      perhapsGetGridInfo = new GridShowInfo<UI_MapItem, MapAwardItemData>(mapItemPrefab, PerhapsGetGrid, temporyMallItems);
      perhapsGetGridInfo.ScrollView = perhapsGetScrollView;
      perhapsGetGridInfo.InitCallback = (UI_MapItem ctrl, MapAwardItemData data) => { ctrl.InitItemInfo(data); };
      // Starts hidden; ShowPage brings it in through the tween.
      gameObject.SetActive(false);
      //获取重置关卡次数的消耗钻石个数
      CostPrice = ConstValueDB.Instance.GetConstByKey("ResetBuyPassLevelCost");
   }



   /// <summary>
   /// 展示对话框的信息
   /// </summary>
   /// <param name="playData">Play data.关卡数据.</param>
   public void ShowPage(LevelPlayDetailData playData)
   {
      levelDetailData = playData;
      ReshowPage();

      Protocols.LevelLeaderboardReq req = new Protocols.LevelLeaderboardReq();
      req.level = playData.LevelId;
      // Sent after ReshowPage so the dialog appears at once; the reply's data is what ShowRankList
      // takes.
      NetworkLogic.SendProto(req, false);
   }

   public void ReshowPage()
   {
      TweenControlTips.ShowTweenControl(gameObject);
      // Clears the purchase guard set by ConfirmBuyLevelExpandTimes; both ShowPage and the
      // purchase callback pass through here.
      isInBuyExpand = false;

      RefreshDeatilPage();
      RegStaminaInfo();
      // Recomputes the sweep-count label and the multi-sweep button from the current stamina.
      InitTensBtnInfo();
   }

   void RegStaminaInfo()
   {
      // The stamina handler is only needed when the multi-sweep button can appear.
      if (levelDetailData.EnablePassTenTime)
      {
         // The returned tag is what DetachTag needs to remove this handler.
         StaminaTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, UpdateTimesLab);
      }
   }

   /// <summary>
   /// 刷新界面信息
   /// </summary>
   void RefreshDeatilPage()
   {
      if (levelDetailData == null)
         return;

      //设置关卡名
      levelName.text = string.Format(titleFormat, SingletonVirtualDataBase<LevelDB>.Instance.GetLevelShortDes(levelDetailData.LevelId), levelDetailData.LevelName);

      //显示顶部的次数剩余信息
      timesRemainObject.gameObject.SetActive(levelDetailData.DifficultyPlayType == EDifficulty.High || levelDetailData.IsBranch);

      //次数用完时,显示增加次数的按钮
      if (levelDetailData.DifficultyPlayType == EDifficulty.High || levelDetailData.IsBranch)
      {
         // Shows remaining against total attempts; with 0 left of 3, the add-attempts button below
         // becomes visible.
         remainTimeLab.text = string.Format(GameConstDB.Instance.GetConstByKey("TodyReaminStamia"), levelDetailData.RemainTimes, levelDetailData.TotalTimes);
         addStaminaBtn.SetActive(levelDetailData.RemainTimes <= 0);
      }

      //关卡耗费的体力
      costStaminaLab.text = string.Format(GameConstDB.Instance.GetConstByKey("CostStamia"), levelDetailData.CostStaminaCount);

      //展示扫荡和3/10次的按钮
      bool isCanSweep = levelDetailData.OnLineOtomeLevel.Grade >= ScoreGrade.A;

      // Sweep buttons depend on the online level record's grade being A or better; the
      // cannot-sweep notice is hidden in every case.
      CanQuickPassBtns.SetActive(isCanSweep);
      CannotQuickPassDes.SetActive(false);

      //评级是否能够显示
      LevelEvaluate.gameObject.SetActive(levelDetailData.Grade != ScoreGrade.Null);

      // The sprite name is the enum name, so each grade needs a sprite of that exact name.
      LevelEvaluate.spriteName = levelDetailData.Grade.ToString();

      //关卡可能获得的奖励
      UI_CommonLogic.ShowScrollGrid<UI_MapItem, MapAwardItemData>(perhapsGetGridInfo, levelDetailData.AllAwardItem);

   }

   /// <summary>
   /// 判断可不可以购买
   /// </summary>
   /// <returns><c>true</c> if is can send req; otherwise, <c>false</c>.</returns>
   bool isCanSendReq
   {
      // Not a pure check: on failure it shows the stamina prompt, or hides this dialog and opens
      // the attempt purchase panel, so it is read only when the player acts.
      get
      {
         if (levelDetailData == null || GameMainController.Instance.MainActor.RoleAttribute.Stamina < levelDetailData.CostStaminaCount)
         {
            TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("NotEnoughStaminabuy"), () => { TipsManager.Instance.ShowBugGoldTips(RewardType.Stamina); }, null, true);

            return false;
         }
         // Stamina is checked first, so a player short on both sees only the stamina prompt.
         if (isDonnotEnoughTime)
         {
            OnHideClick();
            ShowResetBuyTimes();
            return false;
         }

         return true;
      }
   }


   bool isDonnotEnoughTime
   {
      get
      {
         // Normal main-line levels have no daily limit and never run out; only High or branch
         // levels are counted.
         if (levelDetailData.DifficultyPlayType == EDifficulty.Normal && !levelDetailData.IsBranch)
         {
            return false;
         }
         // A remaining count of 0 or less counts as used up.
         return levelDetailData != null && !(levelDetailData.RemainTimes > 0);
      }
   }

   #region  初始化扫荡组中三个Btn的内容
   void InitTensBtnInfo()
   {
      // Ends as the smallest of stamina divided by cost (integer division), 10, and, for High or
      // branch levels, the remaining attempts. For example, 55 stamina at a cost of 6 gives 9, and
      // with 4 attempts left it becomes 4.
      int maxSweeppTimes = 0;
      if (levelDetailData == null)
      {
         Logger.LogWarning("levelDetailData is null.");
      }
      else
      {
         //1.首先考虑最大的可扫荡次数
         //1.1 体力上限最多能扫荡联系的次数
         maxSweeppTimes = GameMainController.Instance.MainActorAttr.Stamina / levelDetailData.CostStaminaCount;
         //1.2 最多10次
         maxSweeppTimes = Mathf.Min(maxSweeppTimes, 10);
         //1.3 次数不够
         if (levelDetailData.DifficultyPlayType == EDifficulty.High || levelDetailData.IsBranch)
         {
            maxSweeppTimes = Mathf.Min(maxSweeppTimes, levelDetailData.RemainTimes);
         }
      }

      if (QuckPassTimeLab != null && TenTimesBtn != null)
      {
         //2.10次按钮的可用信息：次数和出现情况
         QuckPassTimeLab.text = string.Format(GameConstDB.Instance.GetConstByKey("QuickPassLevel"), GlobalFunc.GetChinesNumber(maxSweeppTimes));

         // Multi-sweep only appears for grade A or better and when at least 2 sweeps are possible.
         TenTimesBtn.SetActive(levelDetailData.Grade >= ScoreGrade.A && maxSweeppTimes > 1);
      }
      //1.VipBtn的信息
      if (TenTimesBtn.activeSelf)
      {
         SystemShield.SetMoudleEntrance(TenTimesBtn, GameMoudle.Vip, maxSweeppTimes);
      }
   }

   #endregion


   /// <summary>
   /// 后台信息变化时候更新次数
   /// </summary>
   /// <param name="ev">Ev.</param>
   void UpdateTimesLab(EventPlayerAttrUpdate ev)
   {
      if (levelDetailData == null)
         return;

      // Only stamina changes alter the sweep count, so other attribute updates are ignored.
      if (ev.AttrKey == "Stamina")
      {
         InitTensBtnInfo();
      }
   }

   /// <summary>
   /// 响应扫荡一次或者扫荡多次成功
   /// </summary>
   void OnPlayTenceRsp(int times)
   {
      if (levelDetailData != null)
      {
         if (levelDetailData.DifficultyPlayType == EDifficulty.High || levelDetailData.IsBranch)
         {
            // For High or branch levels the counter is raised by the reported sweep count, but
            // only while it is below TotalTimes.
            if (levelDetailData.OnLineOtomeLevel.DailyLimitRemainder < levelDetailData.TotalTimes)
            {
               levelDetailData.OnLineOtomeLevel.DailyLimitRemainder += (uint)times;
            }
         }
      }
   }



   #region 购买扩展关卡次数
   bool isInBuyExpand = false;
   /// <summary>
   /// 确定购买次数
   /// </summary>
   void ConfirmBuyLevelExpandTimes()
   {
      // Blocks a second request while one purchase is waiting; ReshowPage clears the flag.
      if (isInBuyExpand)
         return;

      bool isCanBuy = false;

      string strTips = string.Empty;
      // RecoverEnterLevelCount counts purchases already made. With a maximum of 3 and 3 made, no
      // request is sent and the limit tip shows 0 of 3.
      if (levelDetailData.OnLineOtomeLevel.RecoverEnterLevelCount < levelDetailData.MaxResetBuyTimes)
      {
         if (GameMainController.Instance.MainActorAttr.Diamond >= CostPrice)
         {
            isCanBuy = true;
            isInBuyExpand = true;
            ExpandValuePurchaseReq expandValueReq = new ExpandValuePurchaseReq();
            expandValueReq.PurchasePurpose = levelDetailData.LevelId;
            expandValueReq.PurchaseAmount = 1;
            NetworkLogic.SendProto(expandValueReq, false);
         }
         else
         {
            // When diamonds are short, the shared token-shortage flow takes over and this method
            // shows no tip of its own.
            GlobalFunc.DoTokenNotEnough(RewardType.Diamond);
            return;
         }
      }
      else
      {
         strTips = string.Format(GameConstDB.Instance.GetConstByKey("BuyLevelPassTimeNotEnough"), levelDetailData.MaxResetBuyTimes - (int)levelDetailData.OnLineOtomeLevel.RecoverEnterLevelCount, levelDetailData.MaxResetBuyTimes);
      }

      // Reached with isCanBuy false only on the limit branch, because the diamond-shortage branch
      // has already returned.
      if (!isCanBuy)
      {
         TipsManager.Instance.ShowTips(TipsType.Sure, strTips, null, null, true);
      }
   }

   /// <summary>
   /// 服务器返回在消息之后
   /// </summary>
   /// <param name="BuyCount">Buy count.</param>
   public void BuyExpandLevelTimesCallBack(int BuyCount)
   {
      if (levelDetailData != null && levelDetailData.OnLineOtomeLevel != null)
      {
         //购买次数加1
         if (levelDetailData.OnLineOtomeLevel.RecoverEnterLevelCount < levelDetailData.MaxResetBuyTimes)
         {
            // The purchase count rises by one per reply and does not go past MaxResetBuyTimes.
            levelDetailData.OnLineOtomeLevel.RecoverEnterLevelCount += 1;
         }

         // Lowered by the purchased amount, the reverse of the raise made after sweeps.
         levelDetailData.OnLineOtomeLevel.DailyLimitRemainder -= (uint)BuyCount;
      }

      // Redraws the page and clears isInBuyExpand, which allows the next purchase.
      ReshowPage();
   }

   void ShowResetBuyTimes()
   {
      // The panel gets purchases left (maximum minus made) and the maximum, and calls
      // ConfirmBuyLevelExpandTimes when the player confirms.
      int totalCount = levelDetailData.MaxResetBuyTimes;
      //1.显示次数购买的面板
      buyPassTimeView.ShowPage(totalCount - (int)levelDetailData.OnLineOtomeLevel.RecoverEnterLevelCount, totalCount, ConfirmBuyLevelExpandTimes);
   }
   #endregion


   /// <summary>
   /// Set only when multi-sweep is enabled and null otherwise; DetachTag checks for null.
   /// </summary>
   EventTag StaminaTag;
   void DetachTag()
   {
      if (StaminaTag != null)
         EventController.Instance.EventSystem.DetachHandler(StaminaTag);
   }

   #region Btn点击
   public void OnAddBuyTimesClick()
   {
      //增加购买关卡次数的时候先隐藏UI如果购买次数还不够的话再显示购买购买面板
      if (levelDetailData != null)
      {
         //首先将对话框隐藏
         OnHideClick();
         //开启购买次数购买框
         ShowResetBuyTimes();
      }
   }



   public void OnQuickPassOnceClick()
   {
      // May instead open the stamina prompt or the attempt purchase panel, and in that case
      // nothing is sent.
      if (isCanSendReq)
      {
         if (levelDetailData.Grade >= ScoreGrade.A)
         {
            PassLevelOneTimeReq req = new PassLevelOneTimeReq();
            req.levelId = levelDetailData.LevelId;
            NetworkLogic.SendProto(req, true);
            // The counter is raised locally right after sending, without waiting for a reply, and
            // only while it is below TotalTimes.
            if (levelDetailData.OnLineOtomeLevel.DailyLimitRemainder < levelDetailData.TotalTimes)
            {
               levelDetailData.OnLineOtomeLevel.DailyLimitRemainder += 1;
            }
            OnHideClick();
         }
         else
         {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NeedLevelAGrade"));
         }
      }
   }

   public Action<int> OnQuickTenceRsp;
   public void OnQuickPassTenceClick()
   {
      // Checks run in order: grade, then the multi-sweep permission, then stamina and attempts
      // through isCanSendReq.
      if (levelDetailData.Grade >= ScoreGrade.A)
      {
         if (levelDetailData.EnablePassTenTime)
         {
            if (isCanSendReq)
            {
               PassLevelTenTimeReq req = new PassLevelTenTimeReq();
               req.levelId = levelDetailData.LevelId;
               NetworkLogic.SendProto(req, true);

               OnHideClick();
            }
         }
         else
         {
            // The tip names the VIP grade of the entry matching IsCanQuickPassLevel, or 0 when
            // none is found.
            var item = SingletonVirtualDataBase<VipInfoDB>.Instance.GetTargetConditionVipData(m => { return m.IsCanQuickPassLevel; });
            int needLevel = item == null ? 0 : item.VipGrade;
            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("NeedVIP"), needLevel));
         }
      }
      else
      {
         TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NeedLevelAGrade"));
      }
   }

   /// <summary>
   /// Set by the owner of this dialog; while it is null, the play button does nothing.
   /// </summary>
   public Action EnterScenario;
   public void OnGoToPlayClick()
   {
      if (isCanSendReq && EnterScenario != null)
      {
         var gameState = GameMainController.Instance.CurGameState;
         // When a scenario or a match is already running, the player must confirm before it is
         // torn down.
         if (gameState == GameState.Scenario)
         {
            TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("EnterNewScenario"), BreakScenario, null, true);

         }
         else if (gameState == GameState.Match)
         {
            TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("EnterNewScenario"), BreakMatch, null, true);
         }
         else
         {
            // The stamina handler is removed before leaving so it does not outlive the dialog.
            DetachTag();
            EnterScenario();
         }
      }
   }

   private void BreakScenario()
   {
      // The scene stack is broken and the old scenario exited before the new one is entered.
      SceneManager.Instance.BreakStack();
      GameMainController.Instance.ExitOldScenario();
      EnterScenario();
      DetachTag();
   }

   private void BreakMatch()
   {
      SceneManager.Instance.BreakStack();
      EnterScenario();
      DetachTag();
      // The opponent is removed and the state reset to Hall only after EnterScenario has run.
      RoleManager.Instance.RemoveRole(GameMainController.Instance.MatchOpponentName);
      GameMainController.Instance.CurGameState = GameState.Hall;
   }

   public void OnHideClick()
   {
      // Hiding always detaches the stamina handler too.
      TweenControlTips.HideTweenControl(gameObject);
      DetachTag();
   }
   #endregion
}
