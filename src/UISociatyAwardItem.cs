/*
 * Shows one reward as a count label and an icon looked up by the reward's type, activating itself
 * when filled.
 */
using UnityEngine;
using Protocols;

public class UISociatyAwardItem : MonoBehaviour
{

    public UILabel itemInfo;
    public UISprite itemIcon;

    public void InitInfo(RewardItem tokenInfo) {
        gameObject.SetActive(true);
        itemInfo.text = tokenInfo.count.ToString();
        itemIcon.spriteName = UiInfoDB.Instance.GetTokenIcon(tokenInfo.type);
    }
}
