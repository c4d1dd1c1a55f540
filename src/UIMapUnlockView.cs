/*
 * Shows why a map level is still locked. It looks up the level's unlock condition, measures the
 * player's progress toward it, and fills a title, a "current / target" label and a progress bar
 * before tweening the panel in. Progress comes from the player's level or from a count of owned
 * items, depending on the condition type. InitViewPage hides the panel at start, and HideView
 * tweens it out.
 */
using System;
using UnityEngine;

/// <summary>
/// 展示关卡解锁条件的选项
/// </summary>
public class UIMapUnlockView : MonoBehaviour {
   [SerializeField]
   private UILabel unlockTitle;//解锁条件
   [SerializeField]
   private UILabel progressLabel;//具体的信息
   [SerializeField]
   private UISlider progresSlider;//进度条
   [SerializeField]
   private GameObject STypeGameobject;

   string reachedStrFormat = "{0}  /  {1}";

   public void InitViewPage()
   {
      gameObject.SetActive(false);
   }

   public void ShowUnlockDesView(LevelData levelData)
   {
      int id = levelData.UnLockLevelConditionID;
      LevelUnlockConditonDB levelUnlockConditonDB = DatabaseMgr.GetGameDB<LevelUnlockConditonDB>(false);

      LevelConditondata levelUnlockDes = null;
      // Without the condition table the method returns early and the panel stays as it was.
      if (levelUnlockConditonDB == null)
      {
         return;
      }
      levelUnlockDes = levelUnlockConditonDB.GetLevelUnlockConditiondataById(id);
      //基本信息
      int currentBuyCount = 0;
      int tragetNum = 1;

      // Condition types not listed here leave the progress at 0.
      switch (levelUnlockDes.UnlockType)
      {
         case AllUnlockedType.PlayerLevel:
            currentBuyCount = PlayerLevel();
            break;
         case AllUnlockedType.CollectItems:
            currentBuyCount = CollectItemInfo(levelUnlockDes.Content);
            break;
         case AllUnlockedType.NeedMainCharapterGrade:
            currentBuyCount = RandomLevelGradeState(levelData.ChapterId);
            break;
         default:
            break;
      }
      tragetNum = levelUnlockDes.Value;

      unlockTitle.text = levelUnlockDes.Des;
      progressLabel.text = string.Format(reachedStrFormat, currentBuyCount, tragetNum);
      // For example, player level 12 against a target of 20 gives "12  /  20" and a bar at 0.6.
      progresSlider.value = (float)currentBuyCount / (float)tragetNum;
      TweenControlTips.ShowTweenControl(gameObject);
   }

   private int RandomLevelGradeState(int ChapterId)
   {
      Protocols.OtomeMapData state;
      if (GlobalNetworkDB.Instance.MapDatas.TryGetValue(ChapterId, out state))
      {
      }
      return 0;
   }

   public int PlayerLevel()
   {

      // 玩家等级
      return GameMainController.Instance.MainActorAttr.Level;
   }

   /// <summary>
   /// 事件集齐
   /// </summary>
   /// <param name="items">集齐物品（id之间分号隔开）</param>
   private int CollectItemInfo(string items)
   {
      int canComlectCount = 0;
      // Content is a semicolon-separated list of item ids. Entries that don't parse as integers
      // are skipped, and a repeated id is counted each time: "101;102;x" with only item 101 owned
      // gives 1.
      string[] itemArrs = items.Split(new char[] { ';' });
      foreach (var item in itemArrs)
      {
         int itemId;
         if (int.TryParse(item, out itemId))
         {
            // Each id counts once if the package data reports the item as owned, whatever quantity
            // is held.
            if (GameMainController.Instance.GetPackageNetData.OwnedItem(itemId))
            {
               canComlectCount++;
            }
         }
      }

      return canComlectCount;
   }

   public void HideView()
   {
      TweenControlTips.HideTweenControl(gameObject);
   }

}
