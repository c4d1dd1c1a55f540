/*
 * Drives a panel that combines lower-level crystals into one crystal of a chosen level.
 * Show(level) looks up the crystals for that level and the level below in ItemDB, fills the labels
 * and icons with them and the player's owned counts, and enables the compound button only when
 * enough input crystals are owned. A level button stores its level and calls Show; the compound
 * button sends a request for the crystal id that Show last stored. A successful response calls
 * Show again with the stored level and pops up the new crystal as a reward.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class CrystalCompoundController : NetworkBehaviour
{
    public UILabel TargetLevel;
    public UILabel NeedLevel;
    public UISprite[] Icons;
    public UISprite TargetIcon;
    public UILabel Count;
    public UIButton CompoundBtn;

    private ItemData mItemData;
    /// <summary>
    /// Level that Show uses after a successful compound; it starts at 2, so the inputs are level-1
    /// crystals until the player picks another level.
    /// </summary>
    private int mCurSelectLevel = 2;

	void Start () {
        AddNetworkHandler(ProtoID.CMD_MANUFACTURE_COMPOUNDCRYSTAL_RSP, OnCompountCrystalRsp);
	}

    private void OnCompountCrystalRsp(Protocol proto)
    {
        ManufactureCompoundCrystalRsp rsp = proto.GetBody() as ManufactureCompoundCrystalRsp;
        if (rsp != null)
        {
            if (rsp.errCode == 0)
            {
                // Calling Show again refreshes the owned counts, icon tints and button state after
                // the server's change.
                Show(mCurSelectLevel);
                RewardItem item = new RewardItem { count = 1, type = RewardType.Item, value = rsp.crystalId };
                AwardItemController.Show(new List<RewardItem> { item }, null, true, 6, false);
            }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.errCode);
            }
        }
    }

    public void Show(int level)
    {
        if (TargetLevel)
        {
            TargetLevel.text = level.ToString();
        }
        if (NeedLevel)
        {
            // The input crystal is always one level below the target, so a target of 3 shows 2
            // here.
            NeedLevel.text = (level - 1).ToString();
        }
        if (TargetIcon&&Count)
        {
            ItemData target = GetCrystalItemData(level);
            if (target != null)
            {
                // mItemData changes only when both widgets exist and a crystal of this level is
                // found; otherwise OnCompoundClick keeps sending the previous target.
                mItemData = target;
                TargetIcon.atlas = target.atlas;
                TargetIcon.spriteName = target.icoName;
                Item item = GameMainController.Instance.GetPackageNetData.GetItemById(target.id);
                Count.text = item != null ? item.Count.ToString() : "0";
            }
        }
        bool canUpgrade = false;
        ItemData origin = GetCrystalItemData(level-1);
        if (origin != null)
        {
            var item = GameMainController.Instance.GetPackageNetData.GetItemById(origin.id);
            int count = item != null ? item.Count : 0;
            // One owned input is needed per icon slot: with 3 Icons, a count of 2 leaves the
            // button disabled and 3 enables it.
            canUpgrade = count < Icons.Length ? false : true;
            for (int i = 0; i < Icons.Length; i++)
            {
                Icons[i].atlas = origin.atlas;
                Icons[i].spriteName = origin.icoName;
                // Slot i is white when i < count, so a count of 2 lights slots 0 and 1 and grays
                // slot 2.
                Icons[i].color = count <= i ? Color.gray : Color.white;
            }
        }
        // If no crystal exists for level - 1, canUpgrade stays false and the button is disabled.
        UpdateCompoundBtnState(canUpgrade);
        gameObject.SetActive(true);
    }

    private void UpdateCompoundBtnState(bool canUpgrade)
    {
        if (CompoundBtn)
        {
            // The BoxCollider is toggled along with isEnabled, so a disabled button also stops
            // taking clicks.
            var collider = CompoundBtn.GetComponent<BoxCollider>();
            if (canUpgrade)
            {
                CompoundBtn.isEnabled = true;
                collider.enabled = true;
            }
            else
            {
                CompoundBtn.isEnabled = false;
                collider.enabled = false;
            }
        }
    }

    private ItemData GetCrystalItemData(int level)
    {
        // Linear scan that returns the first crystal with the given level, or null if there is
        // none.
        foreach (var item in ItemDB.Instance.items)
        {
            if (item.type == ItemType.Crystal && item.level == level)
            {
                return item;
            }
        }
        return null;
    }

    public void OnSelectLevelClick(GameObject go)
    {
        // The level comes from the clicked object's name, so level buttons must have integer names
        // or int.Parse throws.
        mCurSelectLevel = int.Parse(go.name);
        Show(mCurSelectLevel);
    }

    public void OnCompoundClick()
    {
        if (mItemData != null)
        {
            ManufactureCompoundCrystalReq req = new ManufactureCompoundCrystalReq();
            req.crystalId = mItemData.id;
            NetworkLogic.SendProto(req, false);
        }
    }

    public void OnScreenClick()
    {
        gameObject.SetActive(false);
    }
}
