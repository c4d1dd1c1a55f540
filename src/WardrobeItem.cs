using UnityEngine;

/// <summary>
/// One piece of clothing in the wardrobe: dimmed until owned, marked while new; a click shows its
/// details.
/// </summary>
public class WardrobeItem : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel NameLabel;
    public GameObject NewMark;
    public GameObject LockMask;
    private ItemData m_Data;

    public void Show(ItemData data)
    {
        m_Data = data;
        if (data.atlas != null)
        {
            IconSprite.atlas = data.atlas;
        }
        IconSprite.spriteName = data.icoName;
        NameLabel.text = data.name;
        bool owned = GlobalFunc.OwnItem(data.id);
        LockMask.SetActive(!owned);
        NewMark.SetActive(owned && GlobalFunc.IsNewItem(data.id));
        gameObject.SetActive(true);
    }

    public void OnClickItem()
    {
        if (m_Data != null)
        {
            DetailController.ShowItemDetail(m_Data.id);
        }
    }
}
