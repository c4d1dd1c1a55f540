/*
 * Fills one reward widget of an achievement row. Show stores the achievement id and picks the icon
 * atlas, sprite and label: item rewards come from the item table, and other rewards use the
 * default atlas and a token icon. It then applies the claim state and activates the object.
 * UpdateState can also be called on its own later to switch between the claimable, claimed and
 * inactive looks.
 */
using UnityEngine;
using Protocols;

public class AchieveAward : MonoBehaviour {

    public UISprite Icon;
    public GameObject CanGet;
    public GameObject Got;
    public UILabel Name;
    public BoxCollider Collider;

    private int mId;
    /// <summary>
    /// Atlas for icons of rewards that are not items. It is null until SetDefaultAtlas is called,
    /// so it must be set before Show handles such a reward.
    /// </summary>
    private UIAtlas defaultAtlas;

    public void SetDefaultAtlas(UIAtlas atlas)
    {
        defaultAtlas = atlas;
    }

    public void Show(AchievementData achiData, AchieveState state)
    {
        mId = achiData.Id;
        if (Icon && Name)
        {
            string name = string.Empty;
            string iconName = string.Empty;
            var rewardType = (Protocols.RewardType)achiData.RewardType;
            if (rewardType == RewardType.Item)
            {
                // For item rewards RewardValue is an item id. If that item is missing, the icon
                // and name stay empty strings.
                var itemData = ItemDB.Instance.GetItemById(achiData.RewardValue);
                if (itemData != null)
                {
                    Icon.atlas = itemData.atlas;
                    iconName = itemData.icoName;
                    name = itemData.name;
                }
            }
            else
            {
                Icon.atlas = defaultAtlas;
                iconName = UiInfoDB.Instance.GetTokenDisPlayIcon(rewardType);
                // The int product is joined to the display text as a string. For example, value 10
                // and count 3 give "30" followed by the text.
                name = achiData.RewardValue * achiData.RewardCount + GlobalFunc.GetShowText(rewardType);
            }

            Icon.spriteName = iconName;
            Name.text = name;
        }

        UpdateState(state);
        gameObject.SetActive(true);
    }

    public void UpdateState(AchieveState state)
    {
        if (Got && CanGet && Collider)
        {
            // Both markers are hidden first, so only the one for the current state shows. Running
            // and Locked show neither marker.
            Got.SetActive(false);
            CanGet.SetActive(false);
            if (state == AchieveState.Reached)
            {
                CanGet.SetActive(true);
                // The collider is enabled only in Reached, so only a claimable award takes clicks.
                Collider.enabled = true;
            }
            else if (state == AchieveState.Finished)
            {
                Got.SetActive(true);
                Collider.enabled = false;
            }
            else if (state == AchieveState.Running)
            {
                Collider.enabled = false;
            }
            else if (state == AchieveState.Locked)
            {
                Collider.enabled = false;
            }
        }
    }
}
