/*
 * Runs the gift pack opening dialog. The player picks how many packs to open, a GiftPackOpenReq
 * goes to the server, and a successful reply closes the dialog and shows the awards. Show rejects
 * items that are not gift packs, loads one shared instance from the prefab on first use, and
 * reuses it after that. The count stays between zero and the owned amount and changes through the
 * buttons, by holding them, or by typing. The caller's callback runs after the award display
 * finishes.
 */
using UnityEngine;
using Protocols;

public class UiOpenGift : NetworkBehaviour
{
    private const string PREFAB_NAME = "Template_OpenGift";
    [SerializeField]
    UILabel UiCount;
    [SerializeField]
    UISprite UiIcon;

    [SerializeField]
    private TweenControlTips tweenCtrl;

    [SerializeField]
    GameObject AddBtn;
    [SerializeField]
    GameObject SubtractBtn;
    [SerializeField]
    private UIInput UiInput;

    System.Action finishHandle;
    int count;
    int maxCount;
    ItemData curItem;
    bool isInPress = false;
    Timer.TimerHandler timerHandler;

    /// <summary>
    /// The prefab asset is unloaded when this instance is destroyed.
    /// </summary>
    void OnDestroy()
    {
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, PREFAB_NAME);
    }

    void Awake()
    {
        UIEventListener.Get(AddBtn).onPress = AddPress;
        UIEventListener.Get(SubtractBtn).onPress = SubtractPress;
        AddNetworkHandler(ProtoID.CMD_GIFT_PACK_OPEN_RSP, OnGiftPackOpenRsp);

    }

    /// <summary>
    /// Shared instance created by Show; later calls reopen it instead of loading the prefab again.
    /// </summary>
    static UiOpenGift mUiOpenGift;

    public static UiOpenGift Show(ItemCountData item, System.Action onFinish)
    {

        if (item.mData == null || item.mData.type != ItemType.GiftPack)
        {
            Logger.LogWarning(item.mData == null ? "OpenGift fail item data is null" : string.Format("OpenGift fail item id {0} type {1}", item.mData.id, item.mData.type));
            return null;
        }
        if (mUiOpenGift == null)
        {
            mUiOpenGift = ResourceMgr.LoadAsset<UiOpenGift>(AssetManage.AssetType.Prefab, PREFAB_NAME);
        }
        mUiOpenGift.ShowOpen(item, onFinish);
        return mUiOpenGift;
    }
    public void ShowOpen(ItemCountData item, System.Action onFinish)
    {
        // Calling Awake again reassigns the press handlers and the response handler each time the
        // dialog opens.
        Awake();
        this.finishHandle = onFinish;
        if (item != null)
        {
            maxCount = item.count;
            curItem = item.mData;
            SetCount(1);
            if (UiIcon)
            {
                this.UiIcon.atlas = curItem.atlas;
                this.UiIcon.spriteName = curItem.icoName;
            }
            if (tweenCtrl)
            {
                this.gameObject.SetActive(true);
                tweenCtrl.ShowTweenControl();
            }
        }
    }

    void SetCount(int number)
    {
        // Clamps the count to 0 through maxCount: with 5 owned, 7 becomes 5 and -1 becomes 0. The
        // label and the input both get the result.
        count = number <= maxCount ? number : maxCount;
        count = count >= 0 ? count : 0;
        if (UiCount)
        {
            UiCount.text = count.ToString();
        }
        if (UiInput)
        {
            UiInput.value = count.ToString();
            UiInput.text = count.ToString();
        }
    }
    //点击继续戳
    public void OnCloseClick()
    {
        tweenCtrl.HideTweenControl();
    }

    public void OnOpenClick()
    {
        // Nothing is sent while the count is 0.
        if (curItem != null && count > 0)
        {
            GiftPackOpenReq req = new GiftPackOpenReq();
            req.giftId = curItem.id;
            req.giftCount = count;
            NetworkLogic.SendProto(req, false);
        }
    }

    public void OnAddClick()
    {
        SetCount(count + 1);
    }

    public void OnSubtractClick()
    {
        SetCount(count - 1);
    }

    public void AddPress(GameObject go, bool ispress)
    {
        isInPress = ispress;
        if (ispress)
        {
            // One timerHandler serves both buttons, so holding one while the other is held starts
            // no second schedule. Releasing either button removes it.
            if (timerHandler == null)
            {
                timerHandler = Timer.RegSchedule(1f, -1, 0.1f, OnAddClick);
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
                timerHandler = Timer.RegSchedule(1f, -1, 0.1f, OnSubtractClick);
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

    public void OnGiftPackOpenRsp(Protocol proto)
    {
        GiftPackOpenRsp msg = (GiftPackOpenRsp)proto.GetBody();
        // Only a successful reply with at least one award closes the dialog; any other reply
        // leaves it open.
        if ((ErrorCode)msg.error == ErrorCode.Success && msg.lstAwards.Count > 0)
        {
            OnCloseClick();
            // FinishRward is the award display's completion callback and passes control on to the
            // caller's onFinish.
            AwardItemController.Show(msg.lstAwards, FinishRward, true, 6, false);
        }
    }

    void FinishRward()
    {
        if (finishHandle != null)
        {
            finishHandle();
        }
    }

    public void OnInputChange()
    {
        int value = 1;
        // TryParse writes 0 when the text is not a number, so the initial 1 is overwritten and
        // invalid input sets the count to 0.
        int.TryParse(UiInput.value, out value);
        SetCount(value);
    }
}
