/*
 * Shows one item of a suit. InitUI looks the item up by id, fills icon and name, shows one to five
 * star children by the item's level, and greys the cell out through UpdateOwnState when the
 * player's package does not own it. ShowDetailInfo and DiffusionAnim use the id and ownership
 * stored there.
 */
using UnityEngine;

public class SuitItemShow : MonoBehaviour {
	#region Field
	public UISprite ItemIcon;
	public UILabel ItemName;
	public GameObject UnGet;
	public UIGrid startGrid;

	private Vector3 startPos;
	private bool isOwn;
	public GameObject BlackBoard;
	private int itemId;
	#endregion

	#region Public Method
	public void InitUI(int itemid)
	{
        gameObject.SetActive(true);
		itemId = itemid;
		ItemData item = ItemDB.Instance.GetItemById(itemid);
		// With an unknown id the cell stays active with its previous icon, name and stars, but
		// itemId already holds the new id.
		if (item == null)
		{
			return;
		}
		ItemIcon.atlas = item.atlas;
		ItemIcon.spriteName = item.icoName;
		ItemName.text = item.name;
		UpdateOwnState();
		for (int i=0; i<5; i++)
		{
			// Star i is shown when i <= level, so level 0 shows one star and level 4 or above
			// shows all five. startGrid needs at least five children.
			if (i <= item.level)
			{
				startGrid.transform.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				startGrid.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		startGrid.Reposition();
	}

	private void UpdateOwnState()
	{
		isOwn = GameMainController.Instance.GetPackageNetData.OwnedItem(itemId);
		BlackBoard.SetActive(!isOwn);
		UnGet.SetActive(!isOwn);
	}

    public void ShowDetailInfo()
    {
        // Both strings come from ownership: an item that is not owned passes "true" and "1", and
        // an owned item passes "false" and "0".
        DetailController.ShowItemDetail(itemId, !isOwn ? "true" : "false", !isOwn ? "1" : "0");
    }

	public void DiffusionAnim(Transform centerTrans)
	{
		// Records the laid-out position, jumps to the center, then tweens back over two seconds,
		// so the item seems to spread out from centerTrans.
		startPos = transform.position;
		transform.position = centerTrans.position;
		TweenPosition.Begin(gameObject, 2f, startPos, true);
	}
	#endregion
}


public class SuitItemViewObject
{
    public ItemData item;

    public bool hasItem;

    public SuitItemViewObject()
    { 

    }

    public SuitItemViewObject(ItemData item, bool hasItem)
    {
        this.item = item;
        this.hasItem = hasItem;
    }
}
