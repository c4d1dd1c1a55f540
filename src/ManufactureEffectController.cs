/*
 * Runs the upgrade panel for the effect on one clothing item. Show caches the item and fills its
 * name, icon, stars and next-level cost. UpdateUpgradeInfo decides whether the cost area or the
 * max-level tip appears, and it enables Apply only when CheckCanUpgrade finds enough gold and
 * materials. Picking another scroll through SelectEffect calls back UpdateUI, which switches
 * mUpgradeEffectId and shows level-0 data for that effect. OnApplyClick sends the request, and the
 * handler registered in Start reloads the item, redraws the panel and re-applies the effect to the
 * main actor.
 */
using UnityEngine;
using Protocols;

public class ManufactureEffectController : NetworkBehaviour
{
    public UILabel ClothName;
    public UISprite Icon;

    public UILabel EffectName;
    public UILabel CostGold;

    public UIButton Apply;

    public ShowStarLevel Stars;
    public int MaxStarLevel = 5;

    public SelectEffectThemeController SelectEffect;

    public GameObject Bottom;
    public GameObject MaxLevelTips;

    /// <summary>
    /// The item being upgraded; Show sets it, and the response handler replaces it with the
    /// refreshed copy from the package.
    /// </summary>
    private Item mItemData;

    /// <summary>
    /// The effect targeted by the Apply request, which is the item's current effect after Show or
    /// the effect of the scroll last picked in SelectEffect.
    /// </summary>
    private int mUpgradeEffectId;

    void Start()
    {
        AddNetworkHandler(Protocols.ProtoID.CMD_MANUFACTURE_DRESSEFFECTS_RSP,
                         OnUpgradeEffectRsp);
    }

    //升级成功，刷新时装信息---------------------------------------
    void OnUpgradeEffectRsp(Protocol proto)
    {
        // A body of any other type gives null, and the response is ignored.
        ManufactureDressEffectsRsp rsp = proto.GetBody() as ManufactureDressEffectsRsp;
        if (rsp == null)
            return;

        // Any non-zero errCode is shown as a network error, and the panel keeps its previous
        // state.
        if (rsp.errCode != 0)
        {
            GlobalFunc.ShowNetworkError(rsp.errCode);
            return;
        }

        //更新时装信息
        mItemData = GameMainController.Instance.GetPackageNetData.GetItemById(mItemData.Id);

        //效果信息更新
        UpdateUpgradeInfo(mItemData.EffectData.Id, mItemData.EffectData.Position, mItemData.EffectData.Level);

        //人物佩戴效果更新
        GameMainController.Instance.MainActor.DressUp.AddEffect(mItemData.ItemType, mItemData.Id);
    }

    void Hide()
    {
        if (SelectEffect)
            SelectEffect.gameObject.SetActive(false);

        if (MaxLevelTips)
            MaxLevelTips.SetActive(false);
    }

    public void Show(Item item)
    {
        // Clears the selection list and the max-level tip left from a previous item before the new
        // one is drawn.
        Hide();
        mItemData = item;

        //加载服装图标，特效信息图标，星形信息，升级信息
        ItemData itemData = item.ItemData;
        if (ClothName)
            ClothName.text = itemData.name;
        if (Icon)
        {
            Icon.atlas = itemData.atlas;
            Icon.spriteName = itemData.icoName;
        }

        // Resets any previously picked scroll, so Apply targets the item's current effect.
        mUpgradeEffectId = item.EffectData.Id;
        UpdateUpgradeInfo(item.EffectData.Id, item.EffectData.Position, item.EffectData.Level);
        gameObject.SetActive(true);
    }

    void UpdateUpgradeInfo(int effectId, int position, int starLevel)
    {
        //星级
        if (Stars != null)
            Stars.SetStar(starLevel);
        //可升级
        EffectThemeData effectData = ManufactureEffectDB.Instance.GetEffectThemeDataById(effectId, (ItemType)position);
        // When no theme matches, the panel is cleared only if id, position and level are all 0;
        // any other miss leaves the previous text in place.
        if (effectData != null)
        {
            if (EffectName)
                EffectName.text = effectData.Title;

            //没有到达最大升级
            if (starLevel != MaxStarLevel)
            {
                Bottom.SetActive(true);

                //显示消耗金币
                EffectLevelEntry levelData = effectData.GetEffectLevel(position, starLevel + 1);
                if (levelData != null)
                {
                    //金币
                    if (CostGold)
                        CostGold.text = levelData.CostGold.ToString();
                }
                else
                {
                    Logger.LogError(string.Format("EffectLevelData is not found the id = {0} , position = {1} , level = {2}",
                            effectId, position, starLevel));
                }

                //检测是否达到升级条件
                UpdateApplyBtnState(effectId, position, starLevel + 1);
            }
            //已经升级到最高级
            else
            {
                if (Bottom)
                    Bottom.SetActive(false);

                if (MaxLevelTips)
                    MaxLevelTips.SetActive(true);
            }
        }
        else if (effectId == 0 && position == 0 && starLevel == 0)
        {
            if (Bottom)
                Bottom.SetActive(false);

            if (MaxLevelTips)
                MaxLevelTips.SetActive(false);

            if (EffectName)
                EffectName.text = string.Empty;
        }
    }

    //检测是否能够升级
    void UpdateApplyBtnState(int effectId, int position, int starLevel)
    {
        if (Apply)
        {
            // The BoxCollider is switched together with isEnabled, so a disabled button also has
            // its collider off.
            BoxCollider collider = Apply.GetComponent<BoxCollider>();

            if (CheckCanUpgrade(effectId, position, starLevel))
            {
                Apply.isEnabled = true;
                collider.enabled = true;
            }
            else
            {
                Apply.isEnabled = false;
                collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// 检测是否能够升级
    /// </summary>
    /// <param name="effectId"></param>
    /// <param name="position"></param>
    /// <param name="starLevel"></param>
    /// <returns></returns>
    bool CheckCanUpgrade(int effectId, int position, int starLevel)
    {
        // Gold is checked first, and then each material must be in the package with at least the
        // required count; e.g. needing 3 with 2 owned returns false. A level with no materials
        // passes on gold alone, and a missing level entry returns false, which disables Apply.
        EffectLevelEntry levelData = ManufactureEffectDB.Instance.GetEffectLevelData(effectId, position, starLevel);
        if (levelData != null)
        {
            //金币 = 当前装饰等级对应的数值
            if (GameMainController.Instance.MainActor.RoleAttribute.Gold < levelData.CostGold)
                return false;

            foreach (MaterialEntry data in levelData.Materials)
            {
                //材料不足
                Item item = GameMainController.Instance.GetPackageNetData.GetItemById(data.ItemId);
                if (item != null)
                {
                    if (item.Count < data.Count)
                        return false;
                }
                else
                    return false;
            }

            return true;
        }

        return false;
    }

    //查看水晶信息
    public void OnCompoundCrystalClick()
    {
        // Levels 0 and 1 map to 2, and higher levels pass through unchanged, e.g. level 3 gives 3.
        int position = mItemData.EffectData.Level <= 1 ? 2 : mItemData.EffectData.Level;
        TipsManager.Instance.ShowCrystalCompound(position);
    }

    //选择插槽类型
    public void OnSelectEffectClick()
    {
        if (SelectEffect != null && mItemData != null)
        {
            // UpdateUI is passed as the callback for the scroll the player picks.
            SelectEffect.CreateItems(mItemData, UpdateUI);
        }
    }

    //更新界面
    void UpdateUI(ItemData data)
    {
        int effectId = 0;
        int position = 0;
        // The picked scroll is resolved to its effect id and position; both stay 0 if the lookup
        // does not assign them.
        ManufactureEffectDB.Instance.GetScrollInfo(data.id, ref effectId, ref position);
        mUpgradeEffectId = effectId;
        // Star level 0 is passed so the panel shows the cost and requirements of level 1 for the
        // new effect.
        UpdateUpgradeInfo(effectId, position, 0);
    }

    //应用插槽类型
    public void OnApplyClick()
    {
        //发送升级 req
        ManufactureDressEffectsReq req = new ManufactureDressEffectsReq();
        req.dressId = mItemData.Id;

        //道具id , 要扣除的
        EffectThemeData data = ManufactureEffectDB.Instance.GetEffectThemeDataById(mUpgradeEffectId, mItemData.ItemType);
        // If no theme is found, the request is sent with effectsReadId left unset.
        if (data != null)
        {
            req.effectsReadId = data.ReadId;
        }

        NetworkLogic.SendProto(req);
    }

    //返回
    public void OnBackClick()
    {
        gameObject.SetActive(false);
    }
}
