/*
 * Shows a reward with its icon, name, the amount being given and the amount the player already
 * owns. Item rewards use the item table and the player's package. Any other reward type is treated
 * as a token, with an icon from the token atlas, a name from the constant table and the owned
 * count from GlobalFunc.GetTokenCount.
 */
using UnityEngine;
using Protocols;

public class UISociatyDisplayItem : MonoBehaviour {

	public UILabel Name;
	public UISprite Icon;
	public UILabel SendCount;
	public UILabel OwnCount;
    public UIAtlas tokenAtals;

    public void InitItem(RewardItem displayInfo){
		gameObject.SetActive(true);

        if (displayInfo.type == RewardType.Item)
            InitItemInfo(displayInfo.value, displayInfo.count);
        else
            InitTokenInfo(displayInfo.type, displayInfo.count);
    }
    void InitTokenInfo(RewardType rewardType, int rewardValue) {
        // PKPoint uses the PKToken constant key, and every other type uses its enum name as the
        // key.
        var tokenType = rewardType == RewardType.PKPoint ? "PKToken" : rewardType.ToString();     
        Icon.atlas = tokenAtals;
        Icon.spriteName = UiInfoDB.Instance.GetTokenDisPlayIcon(rewardType);
        // Name may be left unassigned on the component, so it is filled only when set.
        if (Name != null) {
            Name.text = string.Format("{0}x{1}", GameConstDB.Instance.GetConstByKey(tokenType), rewardValue);
        }
        OwnCount.text = string.Format(GameConstDB.Instance.GetConstByKey("Own"), GlobalFunc.GetTokenCount(rewardType));
        SendCount.text = rewardValue.ToString();
    }
    void InitItemInfo(int itemId, int itemCount) {
        ItemData itemData = ItemDB.Instance.GetItemById(itemId);
        if (itemData != null)
        {
            if (Name != null)
            {
                Name.text = itemData.name;
            }
            Icon.atlas = itemData.atlas;
            Icon.spriteName = itemData.icoName;
        }
        SendCount.text = itemCount.ToString();
        // A count of 1 hides the amount label; 2 or more show it.
        SendCount.enabled = itemCount > 1;
        Item ownItem = GameMainController.Instance.GetPackageNetData.GetItemById(itemId);
        // The owned count is 0 when the package has no such item.
        int itemOwnCount = ownItem != null ? ownItem.Count : 0;
        OwnCount.text = itemOwnCount.ToString();
    }
}
