/*
 * Displays one recharge entry with its diamond count, price and bonus, and picks a background for
 * month card and double offers. A buy click is reported to the handler given to DisplayPayItemInfo
 * as the product id and price.
 */
using UnityEngine;

public class UIPayItemCtrl : MonoBehaviour
{
    [SerializeField]
    private UILabel diamondLabel;
    [SerializeField]
    private UILabel priceLabNomal;
    [SerializeField]
    private UILabel additionLab;

    [SerializeField]
    private GameObject BgNormal;
    [SerializeField]
    private UISprite BgSpecal;
    [SerializeField]
    private GameObject MonthCardObj;

    [SerializeField]
    private GameObject MonthCardFlag;

    private OtomeVipData.PayItemInfoData payItemData;
    private System.Action<int, int> clickHandler;

    public void DisplayPayItemInfo(OtomeVipData.PayItemInfoData payItemInfo, System.Action<int, int> clickAction)
    {
        payItemData = payItemInfo;
        clickHandler = clickAction;
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        diamondLabel.text = string.Format("{0}{1}", payItemData.ShowChargeCount, GameConstDB.Instance.GetConstByKey("Diamond"));

        bool isInDoubles = payItemData.isInDouble;
        // An item counts as a month card when its price equals the first month card entry's price,
        // so that table needs at least one entry.
        bool isMonthCard = payItemData.RBMPrice == SingletonVirtualDataBase<ActivityMonthCardDB>.Instance.activityMonthCardData[0].Price;

        // 月卡+双倍
        if (isMonthCard && isInDoubles)
        {
            // 设置背景图
            BgNormal.SetActive(false);
            // A month card with double uses the K-treble sprite and shows the small flag in place
            // of the full month card object. A double-only item uses K-double instead.
            BgSpecal.gameObject.SetActive(true);
            BgSpecal.spriteName = "K-treble";

            MonthCardObj.SetActive(false);
            MonthCardFlag.SetActive(true);
        }
        // 月卡
        else if (isMonthCard)
        {
            // 设置背景图
            BgNormal.SetActive(false);
            BgSpecal.gameObject.SetActive(false);

            MonthCardObj.SetActive(true);
        }
        // 双倍
        else if (isInDoubles)
        {
            // 设置背景图
            BgNormal.SetActive(false);
            BgSpecal.gameObject.SetActive(true);
            BgSpecal.spriteName = "K-double";
            MonthCardFlag.SetActive(false);
            MonthCardObj.SetActive(false);
        }
        // 普通
        else
        {
            BgNormal.SetActive(true);
            BgSpecal.gameObject.SetActive(false);

            MonthCardObj.SetActive(false);
        }

        // 判断去设置额外赚送钻石label
        bool isExSend = payItemData.ExtraDiamond > 0;
        // The bonus label is hidden when ExtraDiamond is zero or less, though its text is still
        // filled.
        additionLab.enabled = isExSend;
        additionLab.text = string.Format(GameConstDB.Instance.GetConstByKey("RechargeSendDiamond"), payItemData.ExtraDiamond);

        // The price is passed as a double into the configured price format.
        priceLabNomal.text = string.Format(GameConstDB.Instance.GetConstByKey("RMBPrice"), (double)payItemData.RBMPrice);
    }

    private void SetConditionIconPos(bool isInDoble, bool isExSend)
    {
        // Keeps x and places the diamond label at y 121 when there is extra diamond, or at 110
        // otherwise.
        diamondLabel.transform.localPosition = isExSend ? new Vector3(diamondLabel.transform.localPosition.x, 121, 0) : new Vector3(diamondLabel.transform.localPosition.x, 110, 0);
    }

    public void OnBuyItemClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);

        if (clickHandler != null)
        {
            // When UIPayView wires this handler, these values reach UIPayCtrl.OnPayItemClick as
            // payId and rmbPrice.
            clickHandler(payItemData.ProductID, payItemData.RBMPrice);
        }
    }
}
