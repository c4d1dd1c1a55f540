/*
 * Fills one gift cell with the item's name, icon, count and favor gain. Clicks on the cell are
 * passed to a stored callback, together with the item the cell was filled with.
 */
using UnityEngine;
using System;

public class UIItemGift : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private UILabel countLabel;
    [SerializeField]
    private UILabel favorAdditionLabel;

    private Action<Item> clickHandler;
    private Item giftData;

    public void ShowInfo(Item gift, Action<Item> giftClickHandler)
    {
        // The cell is filled and activated only when this check accepts the gift and
        // SendGiftDB.Instance; otherwise it keeps its previous contents and active state.
        if (GlobalFunc.CheckField("UIItemGift.ShowInfo", gift, SendGiftDB.Instance))
        {
            giftData = gift;
            clickHandler = giftClickHandler;
            nameLabel.text = gift.ItemData.name;
            iconSprite.atlas = gift.ItemData.atlas;
            iconSprite.spriteName = gift.ItemData.icoName;
            iconSprite.MakePixelPerfect();
            countLabel.text = gift.Count.ToString();
            GiftInfo giftInfo = SendGiftDB.Instance.GetGiftInfo(gift.Id);
            // When the database has no gift info for this id, the favor label keeps whatever text
            // it had from earlier use of this cell.
            if (giftInfo != null)
            {
                favorAdditionLabel.text = string.Format(GameConstDB.Instance.GetConstByKey("GiftFavorAddition"), giftInfo.FavorDegree);
            }
            gameObject.SetActive(true);
        }
    }

    public void OnClickItem()
    {
        // A null handler makes clicks do nothing; the confirm view's preview cell is shown this
        // way.
        if (clickHandler != null)
        {
            clickHandler(giftData);
        }
    }
}
