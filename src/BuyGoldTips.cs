/*
 * Shows a confirmation panel for buying gold or stamina with diamonds, and tracks how many
 * purchases are left. Init must register the two trade responses before Show is used. Show sets
 * the reward type and reads the used count from the main actor. UpdateUI then shows either the
 * can-buy or the cannot-buy part and fills its labels from BuyGoldCostDB and GameConstDB.
 * Confirming sends the matching trade request, and a successful response raises the local count
 * and redraws without rereading the actor.
 */
using UnityEngine;
using System;

public class BuyGoldTips : NetworkBehaviour
{
	public UILabel buyTimeDesLab;
	public UILabel CannotBuyDesLab;
	public GameObject CanBuyPart;
	public GameObject CannotBuyPart;
    public UILabel BuyLabelDes;
    public GameObject content;
	
	/// <summary>
	/// Diamond price of the next purchase. UpdateGoldInfoUI or UpdateBuyStaminaInfo writes it, and
	/// OnConfirmBuyClick reads it for the balance check.
	/// </summary>
	int costDiamondCount;
	/// <summary>
	/// Purchases of the current type already made. It is seeded from the actor on Show, then raised
	/// locally after each successful trade.
	/// </summary>
	int haveDrawCount;
	Protocols.RewardType curRewardType = Protocols.RewardType.Gold;

    public void Init()
    {
		AddNetworkHandler(Protocols.ProtoID.CMD_MALL_GOLDTRADE_RSP, BuyGoldRsp);
		AddNetworkHandler(Protocols.ProtoID.CMD_MALL_STAMINATRADE_RSP, BuyStaminaRsp);
    }

	public void Show(Protocols.RewardType Type)
	{
		curRewardType = Type;
        UpdateUI(true);
        gameObject.SetActive(true);
        TweenControlTips.ShowTweenControl(content);
	}

	void UpdateUI(bool isFrist)
	{
		if (isFrist)
		{
			// Later redraws skip this read and add one instead, so the actor fields need not be
			// current before UpdateUI(false).
			haveDrawCount = curRewardType == Protocols.RewardType.Gold ? GameMainController.Instance.MainActorAttr.GoldTradeTimes : GameMainController.Instance.MainActorAttr.StaminaTradeTimes;
		}
		else
		{
			haveDrawCount ++;
		}
		int maxDrawCount = BuyGoldCostDB.Instance.GetBuyMaxCount(curRewardType);
		// Example: with a max of 5 and 2 used, the buy part shows 3 of 5 left; with 5 used, the
		// cannot-buy part shows instead.
		bool isBuy = maxDrawCount > haveDrawCount;
		
		CannotBuyPart.SetActive(!isBuy);
		CanBuyPart.SetActive(isBuy);
		if(isBuy)
		{
			if (curRewardType == Protocols.RewardType.Gold)
			{
				UpdateGoldInfoUI();

			}
			else
			{
				UpdateBuyStaminaInfo();
			}

			buyTimeDesLab.text = string.Format(GameConstDB.Instance.GetConstByKey("BuyGoldDes"), maxDrawCount - haveDrawCount, maxDrawCount);
		}
		else
		{
			string TokenName = curRewardType == Protocols.RewardType.Gold ? GameConstDB.Instance.GetConstByKey("Gold") : GameConstDB.Instance.GetConstByKey("Stamina");
			CannotBuyDesLab.text = string.Format(GameConstDB.Instance.GetConstByKey("CannotBuyGoldDes"), TokenName,maxDrawCount - haveDrawCount, maxDrawCount);

		}
	}

	void UpdateBuyStaminaInfo()
	{
		int gainTokenTotal;
		// Price and amount depend on haveDrawCount, so after each purchase the panel shows the
		// next purchase's cost.
		BuyGoldCostDB.Instance.GetBuyStaminaInfo(haveDrawCount, out costDiamondCount, out gainTokenTotal);
		BuyLabelDes.text = string.Format(GameConstDB.Instance.GetConstByKey("BuyStaminaTips"), costDiamondCount, gainTokenTotal);
	}

	void UpdateGoldInfoUI()
	{
		int gainTokenTotal;
		BuyGoldCostDB.Instance.GetBuyGoldInfo(haveDrawCount, out costDiamondCount, out gainTokenTotal);
        BuyLabelDes.text = string.Format(GameConstDB.Instance.GetConstByKey("BuyGoldTips"), costDiamondCount, gainTokenTotal);

	}

    public void OnConfirmBuyClick()
    {
		// On success the panel stays open, and the response handlers redraw it.
		if (GlobalFunc.CheckTokenBalance(Protocols.RewardType.Diamond, costDiamondCount))
		{
			if (curRewardType == Protocols.RewardType.Gold)
			{
				NetworkLogic.SendProto(new Protocols.GoldTradeReq());
			}
			if (curRewardType == Protocols.RewardType.Stamina)
			{
				NetworkLogic.SendProto(new Protocols.StaminaTradeReq());
			}
		}
		else
		{
			// The hint about lacking diamonds appears only after the close tween finishes and the
			// panel is deactivated.
			TweenControlTips.HideTweenControl(content,()=>{
				gameObject.SetActive(false);
                GlobalFunc.DoTokenNotEnough(Protocols.RewardType.Diamond);
			});
		}
    }

	public void OnCancelBuyClick()
	{
        TweenControlTips.HideTweenControl(content, () => {
            gameObject.SetActive(false);
        });

	}

	void BuyGoldRsp(Protocols.Protocol proto)
	{
		Protocols.GoldTradeRsp tradeRsp = (Protocols.GoldTradeRsp)proto.GetBody();
		if (tradeRsp.error == Protocols.ErrorCode.OK)
		{
            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("BuyTokeySuccess"), GameConstDB.Instance.GetConstByKey("Gold")));
			
			// Passing false increments haveDrawCount instead of rereading the actor, so the
			// remaining count reflects this purchase.
			UpdateUI(false);
		}
		else
		{
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Failed"));
		}
	}

	void BuyStaminaRsp(Protocols.Protocol proto)
	{
		Protocols.StaminaTradeRsp tradeRsp = (Protocols.StaminaTradeRsp)proto.GetBody();
		if (tradeRsp.error == Protocols.ErrorCode.OK)
		{
			TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("BuyTokeySuccess"), GameConstDB.Instance.GetConstByKey("Stamina")));

			UpdateUI(false);
		}
		else
		{
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("Buy_Failed"));
		}
	}
}
