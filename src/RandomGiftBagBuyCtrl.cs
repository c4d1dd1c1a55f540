/*
 * Runs the buy dialog for a random gift bag. The quantity stays within 0..99, the total is
 * quantity times unit price, and the plus and minus buttons repeat while held. A buy checks the
 * balance, records the expected item reward in Rewards and sends a request with the activity id
 * and count.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomGiftBagBuyCtrl : MonoBehaviour
{
    private const int maxCount = 99;
    //UI
    public UISprite UiIcon;
    public UILabel UiName;
    public UILabel UiCount;
    public UILabel UiCost;
    public GameObject AddBtn;
    public GameObject SubtractBtn;
    public TweenControlTips tweenCtrl;
    public UIInput UiInput;
    public UISprite UiCostType;

    //Cache
    private ItemData curItem;
    private int buyCount = 0;
    private int unitPrice = 0;
    private int totalPrice = 0;
    private int activityId;
    private Protocols.RewardType costType = Protocols.RewardType.Diamond;

    /// <summary>
    /// OnBuyClick fills this with one entry, the bought item and count, for other code to read
    /// through Rewards.
    /// </summary>
    private List<Protocols.RewardItem> rewards = new List<Protocols.RewardItem>();
    //end
    private Protocols.RewardItem reward = new Protocols.RewardItem();

    /// <summary>
    /// Shared by both buttons, so only one hold timer runs at a time.
    /// </summary>
    private Timer.TimerHandler timerHandler;
    private bool isInPress = false;

    public List<Protocols.RewardItem> Rewards
    {
        get { return rewards; }
    }

    void Awake()
    {
        UIEventListener.Get(AddBtn).onPress = AddPress;
        UIEventListener.Get(SubtractBtn).onPress = SubtractPress;
    }

    public void Show(ItemData item, Protocols.RewardType type, int price, int id)
    {
        // A null item keeps the previous one, so the first call needs a real item.
        if (item != null)
        {
            curItem = item;
        }

        unitPrice = price;
        activityId = id;
        costType = type;

        if (UiIcon)
        {
            UiIcon.atlas = curItem.atlas;
            UiIcon.spriteName = curItem.icoName;
        }

        if (UiCostType)
        {
            UiCostType.spriteName = UiInfoDB.Instance.GetTokenIcon(type);
        }

        UiName.SetText(curItem.name);
        // Each opening resets the quantity to 1.
        SetCount(1);

        gameObject.SetActive(true);

		if(tweenCtrl) 
		{
			tweenCtrl.ShowTweenControl();//player tween
		}
    }

    public void AddPress(GameObject go, bool ispress)
    {
        isInPress = ispress;
        if (ispress)
        {
            // Starts the repeat only if no timer is running; releasing either button removes it.
            if (timerHandler == null)
            {
                timerHandler = Timer.RegSchedule(1.0f, -1, 0.1f, OnAddClick);
            }
        }
        else
        {
            if (timerHandler != null)
            {
                timerHandler.RemoveTimer();
                timerHandler = null;
            }
        }
    }
    public void SubtractPress(GameObject go, bool ispress)
    {
        isInPress = ispress;
        if (ispress)
        {
            if (timerHandler == null)
            {
                timerHandler = Timer.RegSchedule(1.0f, -1, 0.1f, OnSubtractClick);
            }
        }
        else
        {
            if (timerHandler != null)
            {
                timerHandler.RemoveTimer();
                timerHandler = null;
            }
        }
    }

    private void SetCount(int number)
    {
        // Clamps to 0..99, so 120 becomes 99 and -1 becomes 0. With a unit price of 30, a count of
        // 5 gives 150.
        buyCount = number <= maxCount ? number : maxCount;
        buyCount = buyCount >= 0 ? buyCount : 0;
        totalPrice = buyCount * unitPrice;

        UiCount.SetText(buyCount.ToString());
        UiCost.SetText(totalPrice.ToString());
        if (UiInput)
        {
            // Value and text are both set to the clamped count, so typed input above 99 is
            // overwritten.
            UiInput.value = buyCount.ToString();
            UiInput.text = buyCount.ToString();
        }
    }

    private bool JudgeCanBuy()
    {
        if (GlobalFunc.CheckTokenBalance(costType, totalPrice))
        {
            return true;
        }

        GlobalFunc.DoTokenNotEnough(costType);

        return false;
    }

    public void OnCloseClick()
    {
        tweenCtrl.HideTweenControl();//player tween
    }

    public void OnBuyClick()
    {
        // Nothing is sent for a zero count or when the balance check fails.
        if (curItem != null && buyCount > 0)
        {
            if (!JudgeCanBuy())
            {
                return;
            }
            rewards.Clear();
            reward.type = Protocols.RewardType.Item;
            reward.value = curItem.id;
            reward.count = buyCount;
            rewards.Add(reward);
            Protocols.ActivityBuyRandomGiftBagReq request = new Protocols.ActivityBuyRandomGiftBagReq();
            request.activityid = activityId;
            request.count = buyCount;
            NetworkLogic.SendProto(request);
        }
    }

    public void OnAddClick()
    {
        SetCount(buyCount + 1);
    }

    public void OnSubtractClick()
    {
        SetCount(buyCount - 1);
    }

    public void OnInputChange()
    {
        int num = 1;
        // TryParse sets num to 0 on failure, so "abc" or a number too large for int gives 0, while
        // "150" gives 99.
        int.TryParse(UiInput.value, out num);
        SetCount(num);
    }
}
