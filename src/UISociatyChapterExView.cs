/*
 * Shows an exchange page for one suit: its name, two background textures, a grid of exchange
 * entries and a clothes model preview. ShowExchangeView looks the suit up first and returns before
 * activating anything if it is unknown. It then fills the label, textures and grid, replaces the
 * bag-update subscription and shows the model. Each bag update forwards the changed item id to
 * every cached item view. The subscription is detached in OnHideClick and OnDestroy, and the
 * texture names recorded while loading are unloaded on destroy.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class UISociatyChapterExView : MonoBehaviour
{
    public UILabel nameLabl;
    public UITexture BgSprite;
    public UITexture PingtaiSprite;
    public UIGrid ItemGrid;
    public UISociatyExItem itemPrefab;
    public GridShowInfo<UISociatyExItem, GuildLevelMall> itemGridShow;
    private List<UISociatyExItem> cachedItems = new List<UISociatyExItem>();
    /// <summary>
    /// Records the names of assets loaded here so OnDestroy can unload them together.
    /// </summary>
    private AssetNameCache assetCache = new AssetNameCache();

    public int cameraDeepth;
    public Vector3 cameraPos;
    public Vector3 cameraRos;
    public Action HideActionHandler;
    public Action<GuildLevelMall> ExchangeActionHandler;
    private EventTag itemUpdateTag;
    private SuitData curSuitData;

    public void ShowExchangeView(int suitId, List<GuildLevelMall> malldatas)
    {
        curSuitData = SuitdataDB.Instance.GetSuitData(suitId);
        if (curSuitData == null) return;
        gameObject.SetActive(true);
        UpdateDesLab();
        UpdateGridInfo(malldatas);
        // Detaching before registering keeps repeated shows from stacking bag-update handlers;
        // itemUpdateTag then holds the new registration.
        DetachHanlder();
        itemUpdateTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventBagItemUpdateInfo>>(EventId.Event_BagItemUpdateUpdate, UpdateItemOwnInfo);
        DisplayModel(malldatas);
    }

    public void HideExchangeView()
    {
        gameObject.SetActive(false);
        ModelDisplayCtrl.Hide();
    }

    private void UpdateDesLab()
    {
        nameLabl.text =curSuitData.SuitName;
        InitBgTextureInfo();
    }

    private void InitBgTextureInfo()
    {
        // Loads only while the slot is empty, so later shows reuse the assigned texture. The name
        // is cached even if the load returns null, and a null result leaves the slot empty for the
        // next show to retry.
        if (BgSprite.mainTexture == null)
        {
            Texture2D texture = ResourceMgr.LoadAsset<Texture2D>(AssetManage.AssetType.Texture, "MatchBGMatching");
            assetCache.Cache(AssetManage.AssetType.Texture, "MatchBGMatching");
            if (texture != null) BgSprite.mainTexture = texture;
        }
        if (PingtaiSprite.mainTexture == null)
        {
            PingtaiSprite.mainTexture = ResourceMgr.LoadAsset<Texture2D>(AssetManage.AssetType.Texture, "pingtai");
            assetCache.Cache(AssetManage.AssetType.Texture, "pingtai");
        }
    }

    void OnDestroy()
    {
        DetachHanlder();
        assetCache.UnloadAll();
    }

    private void UpdateGridInfo(List<GuildLevelMall> malldatas)
    {
        InitGrid();
        UI_CommonLogic.ShowScrollGrid(itemGridShow, malldatas);
    }

    private void InitGrid()
    {
        // Built once; later fills reuse the same grid setup and item cache.
        if (itemGridShow == null)
        {
            itemGridShow = new GridShowInfo<UISociatyExItem, GuildLevelMall>(itemPrefab, ItemGrid, cachedItems);
            itemGridShow.InitCallback = UpdateGridItem;
        }
    }
    private void UpdateGridItem(UISociatyExItem exItem, GuildLevelMall chapterExchangeData)
    {
        exItem.InitExItem(chapterExchangeData);
        exItem.RegClickAction(ExchangeActionHandler);
    }

    private void DisplayModel(List<GuildLevelMall> malldatas)
    {
        // Previews the current suit's piece ids with the camera depth, position and rotation set
        // in the inspector.
        ModelDisplayCtrl.DisplayClothes(curSuitData.SuitIds, cameraDeepth, cameraPos, cameraRos);
    }

    private void UpdateItemOwnInfo(EventBagItemUpdateInfo itemInfo)
    {
        // Forwards the changed item id to each cached item, not only to those showing the changed
        // item.
        for (int i = 0; i < cachedItems.Count; i++)
        {
            cachedItems[i].UpdateOwnInfoLab(itemInfo.ItemId);
        }
    }

    private void DetachHanlder()
    {
        if (itemUpdateTag != null)
        {
            EventController.Instance.EventSystem.DetachHandler(itemUpdateTag);
        }
    }

    public void OnHideClick()
    {
        // Detaches first so bag updates stop reaching this view, then lets the owner react. This
        // method does not deactivate the view itself.
        DetachHanlder();
        GlobalFunc.InvokeDelegate(HideActionHandler);
    }
}
