/*
 * Runs the clothing manufacture screen. Async init builds an empty display actor, fills the item
 * list from manufacture data, then either restores a saved selection or shows the first filter,
 * and hides all effects. Clicking a list item loads its details and enables the make button only
 * when the three ample flags are all true. Making sends a request after several checks; the
 * success reply plays one trajectory per shown material, then success and burst particles on
 * timers, and stores one reward that GetRawards shows later. A nested decorator runs the same init
 * and then jumps to an item passed in the arguments.
 */
using Protocols;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClothManufactureCtrl : UiLogicBase
{
    #region attribute
    [SerializeField]
    UIClothManufactureCtrl uiCtrl;
    [SerializeField]
    ManufactureUtility mUtility;

    public bool isMaterialAmple;
    public bool isGoldAmple;
    public bool isDrawingAmple;
    [SerializeField]
    TweenPosition[] effectTrajectorys;
    [SerializeField]
    ParticleSystem effectSuccess;
    [SerializeField]
    ParticleSystem effectBoom;
    public Vector3 effectEndPos;
    /// <summary>
    /// Offset added to effectEndPos to place the success particle; with effectEndPos at (0,0,0) its
    /// local position becomes (255.4, -153.6, 0).
    /// </summary>
    Vector3 effectSuccessDisparity = new Vector3(255.4f, -153.6f, 0f);
    public float effectTime;
    #endregion

    #region field member
    private ItemData mItemData;
    private List<RewardItem> rawards = new List<RewardItem>();
    #endregion
    
    #region method
    protected override GameScene CurLogicScene { get { return GameScene.ClothManufacture; } }

    public override IEnumerator InitAsync(object[] args)
    {
        // Steps the CreateEmptyActor enumerator by hand, waiting one frame per step, so the actor
        // exists before the list is filled and items are shown.
        var task = mUtility.ItemShow.CreateEmptyActor();
        while (task.MoveNext())
            yield return null;
        mUtility.Init(ManufactureMakeDB.Instance.GetAllData(), OnItemClick);
        uiCtrl.InitUI();
        ClothManufactureRuntimeSceneData rsd = null;
        // Saved runtime data takes priority; otherwise the first filter is shown only when the
        // screen was not entered with source args, since the decorator then picks the item itself.
        if (SceneManager.Instance.GetRuntimeSceneData(GameScene.ClothManufacture, ref rsd) && rsd != null)
        {
            mUtility.ShowSpecialItem(rsd.ShowType, rsd.ShowItem);
        }
        else
        {
            if (!GlobalFunc.IsEnterBySource(args))
                mUtility.ShowFirstFilter();
        }
        InitEffect();
    }

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_MANUFACTURE_MAKEDRESS_RSP, MakeClickRSP);
        AddNetworkHandler(ProtoID.CMD_MALL_GOLDTRADE_RSP, BuyGoldRsp);
    }

    public override void SaveSystemInfo(bool isRestore = false)
    {
        // Stores the current show type and item so the restore branch in InitAsync can reopen the
        // same selection.
        ClothManufactureRuntimeSceneData rsd = new ClothManufactureRuntimeSceneData(GameScene.ClothManufacture, isRestore);
        rsd.ShowType = mUtility.CurrentShowType;
        rsd.ShowItem = mUtility.CurrentShowItem;
        SceneManager.Instance.SaveSystemData(rsd);
    }

    private void InitEffect()
    {
        // Every trajectory starts hidden and shares the same duration and end point; only their
        // start positions differ, as set on each tween.
        for (int i = 0; i < effectTrajectorys.Length; ++i)
        {
            effectTrajectorys[i].gameObject.SetActive(false);
            effectTrajectorys[i].duration = effectTime;
            effectTrajectorys[i].to = effectEndPos;
        }
        effectSuccess.gameObject.SetActive(false);
        effectSuccess.transform.localPosition = effectEndPos + effectSuccessDisparity;
        effectBoom.gameObject.SetActive(false);
    }

    private void OnItemClick(ManufactureItem clickItem)
    {
        mUtility.GridItemShow = clickItem;
        mUtility.UpdateItemState(clickItem);
        ShowManufactureDetails(clickItem.MData.id);
    }

    public void OnGoldAddClick()
    {
        TipsManager.Instance.ShowBugGoldTips(RewardType.Gold);
    }

    /// <summary>
   /// 显示已选中图鉴的详情
   /// </summary>
   /// <param name="itemID"></param>
    public void ShowManufactureDetails(int itemID)
    {
        ItemData showDat = ItemDB.Instance.GetItemById(itemID);
        mItemData = showDat;
        mUtility.ItemShow.ShowItem(showDat);
        if (mUtility.GridItemShow != null)
            mUtility.GridItemShow.UpdateItemSign(null, itemID);

        uiCtrl.ShowMaterial(showDat);
        uiCtrl.SetButtonState(isGoldAmple && isMaterialAmple && isDrawingAmple);
    }

    private void StartEffect()
    {
        // Counts the material slots that are active so one trajectory plays per shown material;
        // with 3 active slots, effectTrajectorys[0] to [2] play, so the array needs at least that
        // many entries.
        int count = 0;
        for (int i = 0; i < uiCtrl.Materials.Length; ++i)
        {
            if (uiCtrl.Materials[i].gameObject.activeSelf)
                ++count;
        }
        for (int i = 0; i < count; ++i)
        {
            // Hiding, resetting and then reactivating restarts each tween from its beginning on
            // every make, even if an earlier run is still playing.
            effectTrajectorys[i].gameObject.SetActive(false);
            effectTrajectorys[i].ResetToBeginning();
            effectTrajectorys[i].PlayForward();
            effectTrajectorys[i].gameObject.SetActive(true);
        }
        // Fires the success stage 0.4 seconds before the trajectories end; with effectTime 1.2 it
        // runs after 0.8 seconds.
        Timer.RegSchedule(effectTime - 0.4f, EndTrajectory, false);
    }

    private void EndTrajectory()
    {
        effectSuccess.gameObject.SetActive(true);
        effectSuccess.Play();
        // The success UI and burst particle follow 0.8 seconds after the success particle starts.
        Timer.RegSchedule(0.8f, () => 
        {
            uiCtrl.ShowSuccess();
            effectBoom.gameObject.SetActive(true);
            effectBoom.Play();
        }, false);
    }

     /// <summary>
   /// 响应制作按钮的点击
   /// </summary>
    public void OnClickManufacture()
    {
        // The checks run in a fixed order: drawing, then material, then item data, then gold
        // against CostGoldPrice. Only a gold shortfall goes to the shared token-not-enough
        // handling.
        if (!isDrawingAmple)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("DrawingNotEnough"));
            return;
        }
        if (!isMaterialAmple)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MaterialNotEnough"));
            return;
        }

        if (mItemData == null)
        {
            Logger.LogError("item data is null!");
            return;
        }

        if(GlobalFunc.CheckTokenBalance(RewardType.Gold, uiCtrl.CostGoldPrice))
        {
            ManufactureMakeDressReq msg = new ManufactureMakeDressReq();
            msg.productDressId = mItemData.id;
            // The request carries only the product id; the outcome arrives in MakeClickRSP.
            NetworkLogic.SendProto(msg, true);
            AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger6);
        }
        else
        {
            GlobalFunc.DoTokenNotEnough(RewardType.Gold);
        }
    }

    public void OnClickNoHave()
    {
        // Looks up the manufacture entry of the shown item and opens the detail view for its
        // drawing paper.
        var itempData = ManufactureMakeDB.Instance.GetDataByID(mItemData.id);
        if (itempData != null)
            DetailController.ShowItemDetail(itempData.DrawingPaperId, "true", "1");
    }

    public void OnExitClick()
    {
        SceneManager.Instance.BackToPrevSystem();
    }

    /// <summary>
   /// 获取奖励
   /// </summary>
    public void GetRawards()
    {
        // When no reward is stored, nothing is shown. The callback refreshes the item sign,
        // materials, button state and gold after the award popup closes.
        if (rawards.Count > 0)
            AwardItemController.Show(rawards, () =>
            {
                mUtility.UpdateItemSign(null, mItemData.id);
                uiCtrl.ShowMaterial(mItemData);
                uiCtrl.SetButtonState(isGoldAmple & isMaterialAmple);
                uiCtrl.SetGold();
            }, true, 6, false);

    }

    public void MakeClickRSP(Protocol proto)
    {
        // On success, this starts the effects, switches mItemData to the produced item and
        // replaces the reward list with that single item, count 1. Other error codes leave all
        // state unchanged.
        ManufactureMakeDressRsp msg = proto.GetBody() as ManufactureMakeDressRsp;
        if (msg.errCode == ErrorCode.Success)
        {
            StartEffect();
            var productItem = ItemDB.Instance.GetItemById(msg.productDressId);
            mItemData = productItem;

            //rewards
            RewardItem item = new RewardItem()
            {
                type = RewardType.Item,
                value = productItem.id,
                count = 1
            };
            rawards.Clear();
            rawards.Add(item);
        }
    }

    public void BuyGoldRsp(Protocol proto)
    {
        // A gold purchase reply only refreshes the gold display.
        uiCtrl.SetGold();
    }

    #endregion

    #region mod in/out

    public class ClothManufactureSourceDecorator : AbsModuleInOutDecorator
    {
        ClothManufactureCtrl manufactureCtrl;
        ItemSourceInfo srcInfo;

        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            // The controller cast here is the target that every later call of this decorator
            // forwards to.
            manufactureCtrl = ctrl as ClothManufactureCtrl;
            if (manufactureCtrl == null)
            {
                Logger.LogError("ctrl can't convert to ClothManufactureCtrl.");
            }
        }

        public override IEnumerator InitAsync(object[] args)
        {
            // Waits for the controller's full init before reading source info, so the item chosen
            // here is shown after the list is built.
            yield return manufactureCtrl.StartCoroutine(manufactureCtrl.InitAsync(args));

            // Argument 0 is parsed as the source info; the show type comes from the item's type,
            // and nothing changes if the item is not found.
            srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
            if (srcInfo != null)
            {
                var data = ItemDB.Instance.GetItemById(srcInfo.ItemId);
                if (data != null)
                {
                    manufactureCtrl.mUtility.ShowSpecialItem(ItemShowTypeDB.Instance.GetItemShowType(data.type), data.id);
                }
            }
        }

        /// <summary>
        /// Sync init and both finalize calls pass straight through to the controller.
        /// </summary>
        public override void InitSync(object[] args)
        {
            manufactureCtrl.InitSync(args);
        }

        public override void FinilizeSync()
        {
            manufactureCtrl.FinilizeSync();
        }

        public override IEnumerator FinilizeAsync()
        {
            yield return manufactureCtrl.StartCoroutine(manufactureCtrl.FinilizeAsync());
        }

    }

    #endregion
}
