using Protocols;
using UnityEngine;

/// <summary>
/// One special style tag of an item (daily, swimwear, gothic, ...); hidden when the item has none.
/// </summary>
public class UISpecialStyleShow : MonoBehaviour
{
    public UISprite StyleSprite;
    public UILabel StyleLabel;

    public void Show(int specialStyle)
    {
        ItemSpecialStyle style = (ItemSpecialStyle)specialStyle;
        gameObject.SetActive(style != ItemSpecialStyle.Null);
        StyleSprite.spriteName = style.ToString();
        StyleLabel.text = GameConstDB.Instance.GetConstByKey(style.ToString());
    }
}
