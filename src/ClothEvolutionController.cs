/*
 * Runs the cloth evolution screen, where a three-level cloth chain is browsed and evolved.
 * InitAsync builds an empty actor model, fills the item list with level-3 evolution items, and
 * subscribes to player attribute updates. If saved runtime data exists, it restores the item,
 * level and used-item choice that SaveSystemInfo stored. Clicking an item fills curClothList with
 * its chain and picks a level from what the player owns, and ShowEvolutionInfo redraws effects,
 * panels, model, title, money and arrows for that level. Server responses to evolve and buy
 * requests play the result animation or refresh money.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ClothEvolutionController : UiLogicBase
{
    /// <summary>
    /// Appended to the level number in LevelTitle.
    /// </summary>
    private const string EVOLUTION_LEVEL = "级服饰";
    public ManufactureUtility Utility;
    public EvolutionShow EvolutionUI;
    public GameObject NoEvolutionUI;
    public EvolutionResult ResultUI;
    public UILabel PlayerGold;
    public UILabel PlayerDiamond;
    public UILabel LevelTitle;
    public UIButton Prev;
    public UIButton Back;
    public GameObject NotGet;
    public GameObject AddDiamondGo;

    public GameObject level1Effect;
    public GameObject level2Effect;
    public GameObject level3Effect;
    public UISprite TitleSprite;

    private int lastID = 0;
    /// <summary>
    /// The level being shown, from 1 to 3, and the index into curClothList is curShowLevel - 1.
    /// UpdatePageArrow keeps it in range by disabling the arrow at each end.
    /// </summary>
    private int curShowLevel = 3;
    /// <summary>
    /// Holds the first evolve item, the second evolve item and the final item of the clicked cloth,
    /// in that order.
    /// </summary>
    private List<int> curClothList = new List<int>();
    /// <summary>
    /// Handle for the attribute-update subscription, detached in FinilizeSync.
    /// </summary>
    private EventTag m_EventTag;

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(Protocols.ProtoID.CMD_MANUFACTURE_EVOLVEDRESS_RSP, OnEvolutionRsp);
        AddNetworkHandler(Protocols.ProtoID.CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP, OnBuyItemRsp);
    }

    private void OnEvolutionRsp(Protocols.Protocol proto)
    {
        // A null body is ignored. On success, the result animation gets the current chain data,
        // the response and the used-item flag, and calls CloseResult when it finishes. On error,
        // the error is shown and the evolution UI is ended.
        Protocols.ManufactureEvolveDressRsp data = proto.GetBody() as Protocols.ManufactureEvolveDressRsp;
        if (data != null)
        {
            if (data.errCode == 0)
            {
                if (ResultUI != null && EvolutionUI != null)
                {
                    StartCoroutine(ResultUI.ShowEvoulution(EvolutionUI.CurEvolutionData, data, EvolutionUI.IsUsedItem(), CloseResult));
                }
            }
            else
            {
                GlobalFunc.ShowNetworkError(data.errCode);
                EvolutionUI.EndEvolution();
            }
        }
    }

    public override IEnumerator InitAsync(object[] args)
    {
        // 创建空模型
        System.Collections.IEnumerator itor = Utility.ItemShow.CreateEmptyActor();
        while (itor.MoveNext()) yield return null;

        Init();
        Utility.Init(GetEvolutionClothDatas(), OnItemClick);

        m_EventTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, HandleEventPlayerAttrUpdate);

        EvolutionRuntimeSceneData rsd = null;
        // Saved runtime data restores item, level and used-item choice; only without it is the
        // first filter shown.
        if (SceneManager.Instance.GetRuntimeSceneData<EvolutionRuntimeSceneData>(GameScene.Evolution, ref rsd) && rsd != null)
        {
            Utility.ShowSpecialItem(rsd.ShowType, rsd.ShowItem);
            curShowLevel = rsd.CurShowLevel;
            ShowEvolutionInfo();
            if (rsd.IsUsedItem)
            {
                EvolutionUI.UseItem(curShowLevel);
            }
            UpdatePageArrow();
        }
        else if (!GlobalFunc.IsEnterBySource(args))
        {
            // Runs when there is no saved data and the screen was not entered from an item source.
            Utility.ShowFirstFilter();
        }
    }

    public override void FinilizeSync()
    {
        base.FinilizeSync();
        EventController.Instance.EventSystem.DetachHandler(m_EventTag);
    }

    public void ShowItemSource(ItemShowType showType, int itemId)
    {
        // resultId 0 means the item has no evolution chain, and nothing changes. Otherwise the
        // shown level is the level stored for the given itemId.
        int resultId = ManufactureEvolutionDB.Instance.GetMaxLevelId(itemId);
        if (resultId != 0)
        {
            Utility.ShowSpecialItem(showType, resultId);
            EvolutionData evolutionData = ManufactureEvolutionDB.Instance.GetEvolutionDataById(itemId);
            if (evolutionData != null)
            {
                curShowLevel = evolutionData.EvolveLevel;
                ShowEvolutionInfo();
                UpdatePageArrow();
            }
        }
    }

    private void Init()
    {
        if (ResultUI)
        {
            ResultUI.gameObject.SetActive(false);
        }

        if (AddDiamondGo)
        {
            SystemShield.SetMoudleEntrance(AddDiamondGo, GameMoudle.Recharge);
        }
    }

    private List<ItemData> GetEvolutionClothDatas()
    {
        List<ItemData> itemDatas = new List<ItemData>();
        // Only chain entries at level 3 that have item data are listed.
        foreach (EvolutionData data in ManufactureEvolutionDB.Instance.EvolutionDatas)
        {
            ItemData itemData = ItemDB.Instance.GetItemById(data.Id);
            if (itemData != null && data.EvolveLevel == 3)
            {
                itemDatas.Add(itemData);
            }
        }
        return itemDatas;
    }

    private void OnItemClick(ManufactureItem clickItem)
    {
        Utility.UpdateItemState(clickItem);
        ShowEvolutionItem(clickItem.MData.id);
    }

    private void CloseResult()
    {
        if (ResultUI)
        {
            ResultUI.gameObject.SetActive(false);
        }

        // Refreshes the current item's ownership marks from package data before redrawing, since
        // evolving changes what is owned.
        Item item = GameMainController.Instance.GetPackageNetData.GetItemById(Utility.CurrentShowItem);
        Utility.UpdateItemSign(item, Utility.CurrentShowItem);
        ShowEvolutionInfo();
        EvolutionUI.EndEvolution();
    }

    private void ShowEvolutionItem(int itemId)
    {
        EvolutionData data = ManufactureEvolutionDB.Instance.GetEvolutionDataById(itemId);
        if (data != null)
        {
            curClothList.Clear();
            curClothList.Add(data.EvolveItem1);
            curClothList.Add(data.EvolveItem2);
            curClothList.Add(itemId);

            // Example: owning only EvolveItem1 gives level 2. Owning EvolveItem2 or the final item
            // gives 3, and owning none gives 1.
            if (GlobalFunc.OwnItem(itemId))
                curShowLevel = 3;
            else if (GlobalFunc.OwnItem(data.EvolveItem2))
                curShowLevel = 3;
            else if (GlobalFunc.OwnItem(data.EvolveItem1))
                curShowLevel = 2;
            else
                curShowLevel = 1;

            ShowEvolutionInfo();
        }
    }

    private void ShowItemInfo(int itemId)
    {
        ItemData data = ItemDB.Instance.GetItemById(itemId);
        if (data != null)
        {
            Utility.ItemShow.ShowItem(data, GetLastID(itemId));
            if (NotGet)
                NotGet.SetActive(curShowLevel == 1 ? !GlobalFunc.OwnItem(itemId) : false);
        }
    }

    private void ShowEvolutionInfo()
    {
        // Level 1 shows only the first effect; level 2 adds the second, and level 3 shows the
        // second and third.
        level1Effect.SetActive(curShowLevel == 1);
        level2Effect.SetActive(curShowLevel > 1);
        level3Effect.SetActive(curShowLevel > 2);
        TitleSprite.spriteName = curShowLevel <= 2 ? "fuzhuangminglan-2" : "fuzhuangminglan-3";

        if (curShowLevel == 1)
        {
            TitleSprite.spriteName = "fuzhuangminglan-1";
            NoEvolutionUI.SetActive(true);
            EvolutionUI.gameObject.SetActive(false);
        }
        else
        {
            NoEvolutionUI.SetActive(false);
            // Levels 2 and 3 show the evolution panel for the item at that level; level 1 shows
            // the panel without evolution.
            EvolutionUI.Show(curClothList[curShowLevel - 1]);
            EvolutionUI.UpdateUsedItem(curShowLevel);
        }
        ShowItemInfo(curClothList[curShowLevel - 1]);
        if (LevelTitle)
        {
            LevelTitle.text = curShowLevel + EVOLUTION_LEVEL;
        }
        UpdateMoney();
        EvolutionUI.UsedItem.UpdateSelectState(false);
        UpdatePageArrow();
    }

    public void UpdateMoney()
    {
        if (PlayerGold)
        {
            PlayerGold.text = GameMainController.Instance.MainActorAttr.Gold.ToString();
        }

        if (PlayerDiamond)
        {
            PlayerDiamond.text = GameMainController.Instance.MainActorAttr.Diamond.ToString();
        }
    }

    public void OnPrevLevelClick()
    {
        // Relies on UpdatePageArrow having disabled Prev at level 1, so the level cannot drop
        // below 1.
        curShowLevel--;
        ShowEvolutionInfo();
    }

    public void OnBackLevelClick()
    {
        // Relies on UpdatePageArrow having disabled Back at level 3, so the level cannot pass 3.
        curShowLevel++;
        ShowEvolutionInfo();
    }

    private void UpdatePageArrow()
    {
        // Both arrows are enabled first, then only the one at the current end is disabled.
        Prev.isEnabled = true;
        Back.isEnabled = true;
        if (curShowLevel == 1)
        {
            Prev.isEnabled = false;
        }
        else if (curShowLevel == 3)
        {
            Back.isEnabled = false;
        }
    }

    protected override GameScene CurLogicScene
    {
        get { return GameScene.Evolution; }
    }

    public void OnExitClick()
    {
        SceneManager.Instance.BackToPrevSystem();
    }

    private void OnBuyItemRsp(Protocols.Protocol proto)
    {
        Protocols.PlayerBuyMerchandiseRsp data = proto.GetBody() as Protocols.PlayerBuyMerchandiseRsp;
        if (data != null)
        {
            // A successful purchase shows a tip, refreshes money and lets the evolution panel
            // update.
            if (data.error == 0)
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Success"));
                UpdateMoney();
                EvolutionUI.UpdateBuySuccess();
            }
            else
            {
                GlobalFunc.ShowNetworkError(data.error);
            }

        }
    }

    public override void SaveSystemInfo(bool isRestore = false)
    {
        // Stores what InitAsync reads back to restore this screen.
        EvolutionRuntimeSceneData rsd = new EvolutionRuntimeSceneData(GameScene.Evolution, isRestore);
        rsd.ShowType = Utility.CurrentShowType;
        rsd.ShowItem = Utility.CurrentShowItem;
        rsd.CurShowLevel = curShowLevel;
        rsd.IsUsedItem = EvolutionUI.IsUsedItem();

        SceneManager.Instance.SaveSystemData(rsd);
    }

    /// <summary>
    /// 服饰未获得,弹出来购买提示面板
    /// </summary>
    public void OnNotGetClick()
    {
        // Guards the index, because curClothList is empty until an item has been clicked.
        if (curClothList.Count > curShowLevel - 1)
        {
            DetailController.ShowItemDetail(curClothList[curShowLevel - 1], new string[] { "true", "1" });
        }
    }

    public void OnBuyGoldClick()
    {
        TipsManager.Instance.ShowBugGoldTips(Protocols.RewardType.Gold);
    }

    public void OnBuyDiamondClick()
    {
        // Returns without opening payment when the recharge module is shielded.
        if (SystemShield.CheckMoudleIsShield(GameMoudle.Recharge))
        {
            return;
        }
        UIPayCtrl.ShowPayInfoPanel();
    }

    private void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate ev)
    {
        if (ev != null)
        {
            // Only the Gold and Diamond keys refresh a label; other attributes are ignored.
            if (ev.AttrKey == "Gold")
            {
                if (PlayerGold)
                    PlayerGold.text = GameMainController.Instance.MainActorAttr.Gold.ToString();
            }
            else if (ev.AttrKey == "Diamond")
            {
                if (PlayerDiamond)
                    PlayerDiamond.text = GameMainController.Instance.MainActorAttr.Diamond.ToString();
            }
        }
    }

    /// <summary>
    /// 得到最终ID，如果没有此服饰，查看是否能进阶
    /// </summary>
    private int GetLastID(int itemId)
    {
        int lastId = 0;
        EvolutionData data = ManufactureEvolutionDB.Instance.GetEvolutionDataById(itemId);
        if (data != null)
        {
            // Takes the ItemId of the last entry in Materials, or 0 when the item has no evolution
            // data. Materials must not be empty.
            int count = data.Materials.Count;
            lastId = data.Materials[count-1].ItemId;
        }

        return lastId;
    }
}
