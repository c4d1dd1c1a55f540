using UnityEngine;

/// <summary>
/// One piece of clothing of a suit, by item id.
/// </summary>
public class UIClothsItem : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel NameLabel;

    public void InitItem(int itemId)
    {
        ItemData data = ItemDB.Instance.GetItemById(itemId);
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        if (data.atlas != null)
        {
            IconSprite.atlas = data.atlas;
        }
        IconSprite.spriteName = data.icoName;
        NameLabel.text = data.name;
        gameObject.SetActive(true);
    }
}
