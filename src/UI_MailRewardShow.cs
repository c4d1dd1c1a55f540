/*
 * Shows one mail reward as either an item or a token. Init must run first to keep the icon's
 * starting atlas, which tokens use after an item has changed it. Items show their name, icon and
 * "x count"; tokens show no count and put count times value before the token name.
 */
using UnityEngine;
using Protocols;

public class UI_MailRewardShow : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Count;
    public UILabel Name;

    private UIAtlas tokenAtlas;

    public void Init()
    {
        tokenAtlas = Icon.atlas;
    }

    public void ItemShow(RewardItem item)
    {
        gameObject.SetActive(true);
        if (item.type == RewardType.Item)
        {
            ItemData data = ItemDB.Instance.GetItemById(item.value);

            Count.SetText(string.Format("x {0}", item.count.ToString()));
            Icon.atlas = data.atlas;
            Icon.spriteName = data.icoName;
            Name.SetText(data.name);

        }
        else
        {
            if (tokenAtlas != null)
            {
                Icon.atlas = tokenAtlas;
            }

          TokenIcon icon = UiInfoDB.Instance.GetTokenInfo(item.type);
            Count.SetText(string.Empty);
            Icon.spriteName = icon.DisplayIcon;
            // For example, count 2 and value 50 give "100" followed by the token name.
            Name.SetText(string.Format("{0}{1}", item.count * item.value, icon.TokenName));
        }
    }

}
