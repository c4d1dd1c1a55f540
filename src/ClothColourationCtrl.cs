/*
 * Runs the cloth dyeing screen. InitAsync creates an empty display actor, fills the manufacture
 * list with OnItemClick as its callback, and either restores saved state or shows the first
 * filter. Clicking an item loads its ColorationData into mData and sets scheme 1. The scheme
 * buttons switch mScheme among 1, 2 and 3, which select ProductId, Material1Id and Material2Id,
 * and each switch reruns CheckAmple to recompute the enough-flags, the picked cloth and the style
 * arrows. The make button checks dye, cloth and gold before sending the dye request. A success
 * response flies a particle along a parabola in Update and stores the reward that GetRawards later
 * shows. A nested decorator opens the screen from an item source with the matching scheme chosen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocols;

public class ClothColourationCtrl : UiLogicBase {

    [SerializeField]
    private UIClothColourationCtrl uiCtrl;
    [SerializeField]
    private ManufactureUtility mUtility;
    [SerializeField]
    private ParticleSystem effectTrajectory;
    [SerializeField]
    private ParticleSystem effectSuccess;
    [SerializeField]
    private ParticleSystem effectBoom;

    public Vector3 effectStartPos;
    public Vector3 effectEndPos;
    public Vector2 parabolaVertex;
    public float effectSpeed;

    /// <summary>
    /// Offset added to effectEndPos to place the success effect.
    /// </summary>
    private Vector3 effectSuccessDisparity = new Vector3(160.74f, -265.8f, 0f);
    /// <summary>
    /// Coefficient a of the trajectory parabola y = a(x - vertex.x)^2 + vertex.y, computed in
    /// InitEffect.
    /// </summary>
    private float parabolaEquationA;
    private bool isStartEffect;
    private bool isDyeAmple;
    private bool isClothsAmple;
    private bool isGoldAmple;
    private ColorationData mData;
    /// <summary>
    /// Stays 0 until an item is clicked. Methods that switch on it return early for any value
    /// outside 1 to 3.
    /// </summary>
    private int mScheme;
    /// <summary>
    /// Id of the picked cloth material, sent as rawDressId in the dye request.
    /// </summary>
    private int mClothMatereialID;
    /// <summary>
    /// Holds at most one reward, and it is replaced on each successful dye response.
    /// </summary>
    private List<Protocols.RewardItem> rawards = new List<Protocols.RewardItem>();
    protected override GameScene CurLogicScene
    {
        get{return  GameScene.ClothColouration;}
    }

    public override IEnumerator InitAsync(object[] args)
    {
        // The display actor must exist before mUtility.Init and any item click shows an item on
        // it.
        IEnumerator itor = mUtility.ItemShow.CreateEmptyActor();
        while (itor.MoveNext())
            yield return null;

        mUtility.Init(ManufactureColorationDB.Instance.GetAllData(), OnItemClick);

        uiCtrl.InitUI();

        ClothColourationRuntimeSceneData rsd = null;
        // State is restored only when saved runtime data exists and is non-null; otherwise the
        // first filter is shown.
        if (SceneManager.Instance.GetRuntimeSceneData<ClothColourationRuntimeSceneData>(GameScene.ClothColouration, ref rsd) && rsd != null)
        {
            HandleRuntimeSceneData(rsd);
        }
        else
        {
            mUtility.ShowFirstFilter();
        }

        InitEffect();
    }

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_MANUFACTURE_DYEDRESS_RSP, MakeClickRSP);
        AddNetworkHandler(ProtoID.CMD_MALL_GOLDTRADE_RSP, BuyGoldRsp);
    }

    public override void SaveSystemInfo(bool isRestore = false)
    {
        // matereialScheme is saved as an index; HandleRuntimeSceneData later uses it to index
        // uiCtrl.Cloths.
        ClothColourationRuntimeSceneData crs = new ClothColourationRuntimeSceneData(GameScene.ClothColouration, isRestore);
        crs.ShowType = mUtility.CurrentShowType;
        crs.ShowItem = mUtility.CurrentShowItem;
        crs.mScheme = mScheme;
        crs.matereialScheme = uiCtrl.GetMatereialScheme();
        Logger.Log(string.Format("save clothcolouration info showtype = {0},ShowItem = {1},mScheme = {2},matereialScheme = {3}", crs.ShowType, crs.ShowItem, crs.mScheme, crs.matereialScheme));
        SceneManager.Instance.SaveSystemData(crs);
    }

    private void InitEffect()
    {
        effectTrajectory.gameObject.SetActive(false);
        effectTrajectory.transform.localPosition = effectStartPos;

        effectSuccess.gameObject.SetActive(false);
        effectSuccess.transform.localPosition = effectEndPos + effectSuccessDisparity;

        effectBoom.gameObject.SetActive(false);

        // The parabola is fitted so that it passes through the start point. For example, start
        // (300, 100) and vertex (0, 400) give t = 300 and a = (100 - 400) / 90000 = -1/300.
        // effectStartPos.x must differ from parabolaVertex.x, since t is squared in the divisor.
        float t = effectStartPos.x - parabolaVertex.x;
        parabolaEquationA = (effectStartPos.y - parabolaVertex.y) / (t * t);
    }

    private void HandleRuntimeSceneData(ClothColourationRuntimeSceneData rsd)
    {
        // Each scheme handler acts only when mData is already set and the scheme differs from the
        // current one. An unknown saved scheme falls back to scheme 1.
        mUtility.ShowSpecialItem(rsd.ShowType, rsd.ShowItem);

        switch(rsd.mScheme)
        {
            case 1:
                OnClickFristScheme();
                break;
            case 2:
                OnClickSecondScheme();
                break;
            case 3:
                OnClickThirdScheme();
                break;
            default:
                OnClickFristScheme();
                break;
        }

        // Only the upper bound is checked, and the material is picked only if that cloth is ample.
        if (rsd.matereialScheme < uiCtrl.Cloths.Length)
        {
            OnClickClothMatereial(uiCtrl.Cloths[rsd.matereialScheme]);
        }
	}

    /// <summary>
    /// UIManufactureItemShow 启动的事件
    /// </summary>
    /// <param name="clickItem"></param>
    private void OnItemClick(ManufactureItem clickItem)
    {
        mUtility.UpdateItemState(clickItem);

        mUtility.ItemShow.ShowItem(ItemDB.Instance.GetItemById(clickItem.MData.id));

        uiCtrl.ItemShow.SetActive(true);

        ColorationData data = ManufactureColorationDB.Instance.GetDataByID(clickItem.MData.id);
        if (data != null)
        {
            mData = data;
            // Every newly clicked item starts on scheme 1, so the product's colors show first.
            mScheme = 1;
            uiCtrl.ShowColoursPlan(data);
            uiCtrl.ShowPrimaryColors(data);
            CheckAmple();
        }
        else
        {
            // With no coloration data the make panel is hidden, and mData keeps the previous
            // item's data.
            uiCtrl.MakeShow.SetActive(false);
            Logger.LogError(string.Format("not found makedata for item id is {0}", clickItem.MData.id));
        }
    }

    private void CheckAmple()
    {
        isDyeAmple = uiCtrl.Dye.isAmple;
        // Cloth is enough if either of the first two cloth slots is ample. This reads Cloths[0]
        // and Cloths[1] unconditionally.
        isClothsAmple = uiCtrl.Cloths[0].IsAmple || uiCtrl.Cloths[1].IsAmple;
        if(GameMainController.Instance.MainActorAttr.Gold >= mData.CostGold)
        {
            isGoldAmple = true;
        }
        else
        {
            isGoldAmple = false;
        }
        
        // The make button is enabled only when dye, cloth and gold all suffice.
        uiCtrl.SetButtonState(isDyeAmple && isClothsAmple && isGoldAmple);
        SelectDefaultCloth();

        SetStylePike();
    }

    private void SelectDefaultCloth()
    {
        // Picks the slot with the larger count, and a tie goes to the first slot. For example,
        // counts 2 and 5 pick the second slot. The pick mark shows only if that slot is ample, but
        // mClothMatereialID is set either way.
        if (uiCtrl.Cloths[0].ItemNumber >= uiCtrl.Cloths[1].ItemNumber)
        {
            uiCtrl.Cloths[1].SetPickState(false);
            uiCtrl.Cloths[0].SetPickState(uiCtrl.Cloths[0].IsAmple);
            mClothMatereialID = uiCtrl.Cloths[0].MData.id;
        }
        else
        {
            uiCtrl.Cloths[0].SetPickState(false);
            uiCtrl.Cloths[1].SetPickState(uiCtrl.Cloths[1].IsAmple);
            mClothMatereialID = uiCtrl.Cloths[1].MData.id;
        }
    }

    private void SetStylePike()
    {
        // All arrows are closed first, so an early return leaves none shown.
        uiCtrl.CloseAllPike();
        if (mData == null)
            return;

        int importID;
        switch(mScheme)
        {
            case 1:
                importID = mData.ProductId;
                break;
            case 2:
                importID = mData.Material1Id;
                break;
            case 3:
                importID = mData.Material2Id;
                break;
            default:
                return;
        }

        List<StyleType> ST = ItemDB.Instance.GetAllStyleTypeById(importID);
        // Compares the first five style types, so ST must hold at least five entries.
        for (int i = 0; i < 5; i++)
        {
            ItemScoreGrade importIsg = ItemDB.Instance.GetStyleTypeGradeById(importID, ST[i]);
            ItemScoreGrade materialIsg = ItemDB.Instance.GetStyleTypeGradeById(mClothMatereialID, ST[i]);

            // Arrow up when the scheme item's grade is below the material's, arrow down when it is
            // above. Equal grades leave the arrow closed.
            if (importIsg < materialIsg)
            {
                //小于上头
                uiCtrl.SetUpPike(i, true);
            }
            else if (importIsg > materialIsg)
            {
                //大于下头
                uiCtrl.SetUpPike(i, false);
            }
        }
    }

    private void StartEffect()
    {
        // Deactivating, moving and reactivating restarts the trajectory at the start point, even
        // if a previous flight was still running.
        effectTrajectory.gameObject.SetActive(false);
        effectTrajectory.transform.localPosition = effectStartPos;
        effectTrajectory.gameObject.SetActive(true);
        // Update moves the particle while this flag is set.
        isStartEffect = true;
    }

    #region onclick
    /// <summary>
    /// 打开元宝充值
    /// </summary>
    public void OnGoldAddClick()
    {
        TipsManager.Instance.ShowBugGoldTips(RewardType.Gold);
    }

    public void OnClickFristScheme()
    {
        // Re-clicking the active scheme does nothing, so the item is not reloaded.
        if (mScheme == 1)
            return;

        if (mData != null)
        {
            mScheme = 1;
            mUtility.ItemShow.ShowItem(ItemDB.Instance.GetItemById(mData.ProductId));
            uiCtrl.ShowPrimaryColors(mData);
            CheckAmple();
        }
        else
        {
            Logger.LogError("makedata is null");
        }
    }

    public void OnClickSecondScheme()
    {
        if (mScheme == 2)
            return;
        if (mData != null)
        {
            mScheme = 2;
            mUtility.ItemShow.ShowItem(ItemDB.Instance.GetItemById(mData.Material1Id));
            uiCtrl.ShowSecondColors(mData);
            CheckAmple();
        }
        else
        {
            Logger.LogError("makedata is null");
        }
    }

    public void OnClickThirdScheme()
    {
        if (mScheme == 3)
            return;
        if (mData != null)
        {
            mScheme = 3;
            uiCtrl.ShowThirdColors(mData);
            mUtility.ItemShow.ShowItem(ItemDB.Instance.GetItemById(mData.Material2Id));
            CheckAmple();
        }
        else
        {
            Logger.LogError("makedata is null");
        }
    }

    public void OnClickClothMatereial(UIManufactureClothShow cloth)
    {
        // Cloths that are not ample ignore the click. Otherwise all picks are cleared and only
        // this one is set, then the arrows are recomputed for the new material.
        if (!cloth.IsAmple)
        {
            return;
        }

        for (int i = 0; i < uiCtrl.Cloths.Length; i++)
        {
            uiCtrl.Cloths[i].SetPickState(false);
        }
        cloth.SetPickState(true);
        mClothMatereialID = cloth.MData.id;

        SetStylePike();
    }

    public void OnClickMake()
    {
        // The checks run in order (dye, cloth, then gold), and only the first failure shows its
        // tip.
        if (!isDyeAmple)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("DyeNotEnough"));
            return;
        }
        if (!isClothsAmple)
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MaterialNotEnough"));
            return;
        }
        //主控制器中有货币检查
        if (!GlobalFunc.CheckTokenBalance(RewardType.Gold, mData.CostGold))
        {
            GlobalFunc.DoTokenNotEnough((RewardType.Gold));
            return;
        }

        if (mData != null)
        {
            Item materialItem = GameMainController.Instance.GetPackageNetData.GetItemById(mClothMatereialID);

            if (materialItem != null)
            {
                // With exactly one piece of the material left, a yes/no tip asks first and the
                // request goes out only on yes, without the trigger sound. A material missing from
                // the package sends nothing.
                if (materialItem.Count == 1)
                {
                    // 材料数量唯一时提示玩家是否继续
                    TipsManager.Instance.ShowTips(TipsType.YesNo, string.Format(GameConstDB.Instance.GetConstByKey("OnlyOneCloth"), ItemDB.Instance.GetItemById(mClothMatereialID).name), () => {
                        SendDyeProto();
                    }, 
                    null);
                }
                else
                {
                    AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger5);
                    SendDyeProto();
                }
            }
        }
    }

    /// <summary>
    /// 随机到未解锁到衣服时的跳转
    /// </summary>
    public void OnClickSource()
    {
        if (mData == null)
            return;

        int id;
        switch (mScheme)
        {
            case 1:
                id = mData.ProductId;
                break;
            case 2:
                id = mData.Material1Id;
                break;
            case 3:
                id = mData.Material2Id;
                break;
            default:
                return;
        }
        // The detail view gets "0" when the item is owned and "1" when it is not.
        bool haved = GameMainController.Instance.GetPackageNetData.OwnedItem(id);
        DetailController.ShowItemDetail(id, "true", haved ? "0" : "1");
    }

	private void SendDyeProto()
    {
        // The product id follows the scheme, and a scheme outside 1 to 3 sends nothing.
        int importId;
        switch (mScheme)
        {
            case 1:
                importId = mData.ProductId;
                break;
            case 2:
                importId = mData.Material1Id;
                break;
            case 3:
                importId = mData.Material2Id;
                break;
            default:
                return;
        }

		ManufactureDyeDressReq req = new ManufactureDyeDressReq();
		req.Id = mData.Id;
		req.productDressId = importId;
		req.rawDressId = mClothMatereialID;
		NetworkLogic.SendProto (req);
	}

    public void OnExitClick()
    {
        SceneManager.Instance.BackToPrevSystem();
    }

    /// <summary>
    /// 获取奖励后应进行的更新
    /// </summary>
    public void GetRawards()
    {
        // Shows the reward stored by the last success response, if any. It then refreshes the
        // product's mark and the current scheme's colors and count. A scheme outside 1 to 3
        // returns before CheckAmple and SetGold.
        if (rawards.Count > 0)
        {
            AwardItemController.Show(rawards, null, true, 6, false);
        }
        mUtility.UpdateItemSign(null, mData.ProductId);
        switch (mScheme)
        {
            case 1:
                uiCtrl.ShowPrimaryColors(mData);
                mUtility.ItemShow.UpdateItemNumber(null, mData.ProductId);
                break;
            case 2:
                uiCtrl.ShowSecondColors(mData);
                mUtility.ItemShow.UpdateItemNumber(null, mData.Material1Id);
                break;
            case 3:
                uiCtrl.ShowThirdColors(mData);
                mUtility.ItemShow.UpdateItemNumber(null, mData.Material2Id);
                break;
            default:
                return;
        }

        CheckAmple();
        uiCtrl.SetGold();
    }
    #endregion

    #region Networks
    public void MakeClickRSP(Protocol proto)
    {
        ManufactureDyeDressRsp rsp = (ManufactureDyeDressRsp)proto.GetBody();
        // Only errCode 0 acts. It starts the flight effect and replaces the stored reward with one
        // of the produced dress; any other code does nothing here.
        if (rsp.errCode == 0)
        {
            StartEffect();
            ItemData rewardItem = ItemDB.Instance.GetItemById(rsp.productDressId);
            RewardItem item = new RewardItem { type = RewardType.Item, value = rewardItem.id, count = 1 };
            rawards.Clear();
            rawards.Add(item);
        }
    }

    public void BuyGoldRsp(Protocol proto)
    {
        // Refreshes the gold display after a gold purchase.
        uiCtrl.SetGold();
    }
    #endregion

    private void Update()
    {
        if (isStartEffect)
        {
            // x drops by effectSpeed per second, scaled by Time.deltaTime, and y follows the
            // parabola. For example, with a = -1/300, vertex (0, 400) and speed 600 at 60 fps, x
            // steps from 300 to 290, giving y = -84100/300 + 400 ≈ 119.7.
            float nextX = effectTrajectory.transform.localPosition.x - Time.deltaTime * effectSpeed;
            float nextY = parabolaEquationA * (nextX - parabolaVertex.x) * (nextX - parabolaVertex.x) + parabolaVertex.y;

            effectTrajectory.transform.localPosition = new Vector3(nextX, nextY);
            // Flight ends once x reaches effectEndPos.x. If the end x is not below the start x, it
            // ends on the first frame.
            if (nextX <= effectEndPos.x)
            {
                isStartEffect = false;
                effectSuccess.gameObject.SetActive(true);
                effectSuccess.Play();
                // Half a second after the success effect, the success panel and the boom effect
                // appear together.
                Timer.RegSchedule(0.5f, () =>
                {
                    uiCtrl.ShowSuccess();
                    effectBoom.gameObject.SetActive(true);
                    effectBoom.Play();
                });
            }
        }
    }
    

    /// <summary>
    /// Runs the controller's full InitAsync first, then reads an ItemSourceInfo from args[0]. It
    /// finds the coloration entry that contains that id, shows the entry's product, and after 0.2
    /// seconds clicks the scheme whose id equals the source item. If no id matches, no scheme is
    /// clicked.
    /// </summary>
    public class ClothColourationSourceDecorator : AbsModuleInOutDecorator
    {
        private ClothColourationCtrl colourationCtrl = null;
        private ItemSourceInfo srcInfo = null;

        public override void DecorateModule(IModuleInOutCtrl ctrl)
        {
            colourationCtrl = ctrl as ClothColourationCtrl;
            if (colourationCtrl == null)
            {
                Logger.LogError("ctrl can't convert to ClothColourationCtrl.");
            }
        }

        public override IEnumerator InitAsync(object[] args)
        {
            yield return colourationCtrl.StartCoroutine(colourationCtrl.InitAsync(args));

            srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
            if(srcInfo != null)
            {
                ColorationData data = ManufactureColorationDB.Instance.GetDataByAnyId(srcInfo.ItemId);
                if(data!=null)
                {
                    ItemData item = ItemDB.Instance.GetItemById(data.ProductId);
                    if(item!=null)
                    {
                        colourationCtrl.mUtility.ShowSpecialItem(ItemShowTypeDB.Instance.GetItemShowType(item.type), item.id);
                        if(srcInfo.ItemId == data.ProductId)
                        {
                            Timer.RegSchedule(0.2f, () => { colourationCtrl.OnClickFristScheme(); });
                        }
                        else if(srcInfo.ItemId == data.Material1Id)
                        {
                            Timer.RegSchedule(0.2f, () => { colourationCtrl.OnClickSecondScheme(); });
                        }
                        else if(srcInfo.ItemId == data.Material2Id)
                        {
                            Timer.RegSchedule(0.2f, () => { colourationCtrl.OnClickThirdScheme(); });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The sync and finalize phases are forwarded unchanged to the controller.
        /// </summary>
        public override void InitSync(object[] args)
        {
            colourationCtrl.InitSync(args);
        }

        public override void FinilizeSync()
        {
            colourationCtrl.FinilizeSync();
        }

        public override IEnumerator FinilizeAsync()
        {
            yield return colourationCtrl.StartCoroutine(colourationCtrl.FinilizeAsync());
        }
    }
}
