/*
 * Shows the clover fragment count, how many clovers those fragments make and the exchange rate,
 * and sends a compose request when enough fragments are held. Show must run before UpdataUI
 * because Show loads exchangeRate from ConstValueDB.
 */
using UnityEngine;

public class TreasureBoxComposeCtrl : MonoBehaviour {

    public UILabel UITokenFragmentNumber;
    public UILabel UICanComposeNumber;
    public UILabel UITips;

    int exchangeRate;
    int nowLeafFragCount;

    bool IsCanToExchange
    {
        get
        {
            // Example: at a rate of 10, 9 fragments gives false and 10 gives true.
            return nowLeafFragCount >= exchangeRate;
        }
    }

    public void UpdataUI(int tokenNumber,int tokenFragmentNumber)
    {
        nowLeafFragCount = tokenFragmentNumber;
        if (UITokenFragmentNumber)
        {
            UITokenFragmentNumber.text = string.Format(GameConstDB.Instance.GetConstByKey("CurFourLeafCloverfragmentsCount"),tokenFragmentNumber);
        };

        if (UICanComposeNumber)
            UICanComposeNumber.text = string.Format(GameConstDB.Instance.GetConstByKey("FourLeafFragExchangeMsg"),tokenFragmentNumber/exchangeRate);

        if (UITips)
            UITips.text = string.Format(GameConstDB.Instance.GetConstByKey("FourLeafCloverExchangeRate"),exchangeRate);
    }


    public void Show()
    {
        TweenControlTips.ShowTweenControl(gameObject);
        exchangeRate = ConstValueDB.Instance.GetConstByKey("TreasureBoxFragmentCount");
  
        UpdataUI(GameMainController.Instance.MainActorAttr.TreasureBoxToken, GameMainController.Instance.MainActorAttr.TreasureBoxTokenFragment);
    }


    public void Close()
    {
        TweenControlTips.HideTweenControl(gameObject);
    }

    public void OnClickCompose()
    {
        if (IsCanToExchange)
        {
            // Only the request is sent here; the labels stay as they are until ComposeSuccess.
            NetworkLogic.SendProto(new Protocols.TreasureBoxCompoundCloveReq());
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("CannotSynthFourLeafClover"));
        }
    }

    public void ComposeSuccess()
    {
        // Shows whatever the actor attributes hold when it is called, then a success tip.
        UpdataUI(GameMainController.Instance.MainActorAttr.TreasureBoxToken, GameMainController.Instance.MainActorAttr.TreasureBoxTokenFragment);
        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("SynthFourLeafSuccess"));
    }
}
