/*
 * Runs the outfit-tips popup for a level: the level's name, description and two styles, three tip
 * items with their buy buttons and prices, and per-tip buttons that either dress the item or open
 * its detail panel. InitTipsStatus fills all of this from LevelDB, ItemDB and the online level
 * data. OnBuyTipsClick checks the balance and sends a BuyDressTipsReq, and OnBuyTipsRsp marks the
 * tip bought and starts a mask slide that Update animates. The hide paths go through the tween
 * controller stored by ShowScenarioTip, so that method must run before them.
 */
using UnityEngine;
using Protocols;
using System;
public class ScenarioBuyTipsControl : NetworkBehaviour
{
    /// <summary>
    /// Sprite names for a guide button: GO when the item can't be dressed, Puton when it can.
    /// </summary>
    private const string GO_BTN_NAME = "GO";
    private const string PUTON_BTN_NAME = "Puton";
    [SerializeField]
    private UILabel LabelTitle;
    [SerializeField]
    private UISprite style1;
    [SerializeField]
    private UISprite style2;
    [SerializeField]
    private UILabel levelDes;

    [SerializeField]
    private GameObject PayTipsOne;
    [SerializeField]
    private GameObject PayTipsTwo;
    [SerializeField]
    private GameObject PayTipsThree;
    /// <summary>
    /// Set only after InitTipsStatus succeeds; OnBuyTipsClick reads the tip prices from it.
    /// </summary>
    private LevelData m_leveldata = null;

    [SerializeField]
    private GameObject firstBuyBtn;
    [SerializeField]
    private GameObject secondBuyBtn;
    [SerializeField]
    private GameObject thirdBuyBtn;

    [SerializeField]
    private UISprite firstIcon;
    [SerializeField]
    private UISprite secondIcon;
    [SerializeField]
    private UISprite thirdIcon;

    [SerializeField]
    private UILabel firstName;
    [SerializeField]
    private UILabel secondName;
    [SerializeField]
    private UILabel thirdName;

    [SerializeField]
    private GameObject firstNo;
    [SerializeField]
    private GameObject secondNo;
    [SerializeField]
    private GameObject thirdNo;

    /// <summary>
    /// Item ids of the three tips, passed to the dressing callback or the detail panel.
    /// </summary>
    private int firsttips;
    private int secondtips;
    private int thirdtips;
    private TweenControlTips tweenCtrl;
    private OtomeLevel curOtomeLevel = null;
    [SerializeField]
    private Transform mask1;
    [SerializeField]
    private Transform mask2;
    [SerializeField]
    private Transform mask3;

    /// <summary>
    /// Slide progress in seconds for each mask; 1 or more means idle. They start at 1, so no mask
    /// moves until OnBuyTipsRsp resets one to 0.
    /// </summary>
    private float mask1SlideTime = 1.0f;
    private float mask2SlideTime = 1.0f;
    private float mask3SlideTime = 1.0f;

    /// <summary>
    /// 穿戴按钮
    /// </summary>
    [SerializeField] private UISprite[] clickBtns;
    /// <summary>
    /// 是否允许穿戴
    /// </summary>
    private bool[] canDress = new bool[3];

    /// <summary>
    /// Receives the item id of the tip whose button was clicked.
    /// </summary>
    private System.Action<int> OnDressUp;
    /// <summary>
    /// 是否是从包裹中打开
    /// </summary>
    private bool isBag;
    private LevelData leveldata;
    private DetailController detailCtrl;

    /// <summary>
    /// 购买小贴士数据 Otome
    /// </summary>
    private void _InitOnlineData(int levelId)
    {
        // When there is no online data, all three tips count as not bought: buy buttons shown,
        // paid tips hidden.
        curOtomeLevel = GlobalNetworkDB.Instance.GetOtomeLevelData(levelId);
        var lookFuzzyTail = curOtomeLevel != null && curOtomeLevel.HasBuyFuzzyTips;
        var lookPrimaryTail = curOtomeLevel != null && curOtomeLevel.HasBuyPrimaryTips;
        var lookAdvancedTail = curOtomeLevel != null && curOtomeLevel.HasBuyAdvancedTips;
        firstBuyBtn.SetActive(!lookFuzzyTail);//第一次购买糊糊版提示
        PayTipsOne.SetActive(lookFuzzyTail);
        secondBuyBtn.SetActive(!lookPrimaryTail);//购买初步搭配提示
        PayTipsTwo.SetActive(lookPrimaryTail);
        thirdBuyBtn.SetActive(!lookAdvancedTail);//购买进阶搭配提示
        PayTipsThree.SetActive(lookAdvancedTail);
    }

    /// <summary>
    /// 初始化引导点击按钮
    /// </summary>
    /// <param name="levelId">关卡ID</param>
    /// <param name="isBag">是否是从包裹中打开的</param>
    /// <param name="dressAction">点击按钮会执行的回调方法</param>
    public void InitTipsStatus(int levelId,bool isBag , Action<int> dressAction = null)
    {
        this.OnDressUp = dressAction;
        this.isBag = isBag;
        string errMsg = string.Empty;
        // A missing LevelDB or level puts the error text in the title and leaves the rest of the
        // popup untouched.
        bool isLegal = true;
        if (SingletonVirtualDataBase<LevelDB>.Instance != null)
        {
            leveldata = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);
        }
        else if (SingletonVirtualDataBase<LevelDB>.Instance == null)
        {
            errMsg = "LevelDB.Instance is Null";
            isLegal = false;
        }
        if (isLegal && leveldata == null)
        {
            errMsg = string.Format("Cannot find levelData is {0} in levelDB", levelId);
            isLegal = false;
        }
        if (isLegal == false)
        {
            LabelTitle.text = errMsg;
            return;
        }
        _InitOnlineData(levelId);
        m_leveldata = leveldata;

        LabelTitle.text = string.Format("{0}  {1}",SingletonVirtualDataBase<LevelDB>.Instance.GetLevelShortDes(levelId), leveldata.LevelName);//关卡名称
        levelDes.text = leveldata.LevelRequireInfo;//关卡描述
        style1.spriteName = ItemDB.Instance.GetStyleDataByType(leveldata.MainStyle).VerBgSpriteName;//主题风格
        style2.spriteName = ItemDB.Instance.GetStyleDataByType(leveldata.SecondaryStyle).VerBgSpriteName;//次主题风格
        InitTips(leveldata.FuzzyTip, firstIcon, firstName, firstNo);//设置提示
        firsttips = leveldata.FuzzyTip;
        InitTips(leveldata.PrimaryTip, secondIcon, secondName, secondNo);
        secondtips = leveldata.PrimaryTip;
        InitTips(leveldata.AdvancedTip, thirdIcon, thirdName, thirdNo);
        thirdtips = leveldata.AdvancedTip;
        InitClickBtn();
        // Each buy button's label is a GameConstDB template filled with the price: gold for the
        // fuzzy tip, diamonds for the other two.
        firstBuyBtn.gameObject.GetComponent<UILabel>().text = string.Format(GameConstDB.Instance.GetConstByKey("ScenarioBuyTipsFuzzy"), leveldata.FuzzyTipsCostGold);
        secondBuyBtn.gameObject.GetComponent<UILabel>().text = string.Format(GameConstDB.Instance.GetConstByKey("ScenarioBuyTipsPrimary"), leveldata.PrimaryTipCostDiamond);
        thirdBuyBtn.gameObject.GetComponent<UILabel>().text = string.Format(GameConstDB.Instance.GetConstByKey("ScenarioBuyTipsAdvanced"), leveldata.AdvancedTipCostDiamond);
    }

    /// <summary>
    /// 把一个搭配物品id,设置在对应按钮的物品tips上
    /// </summary>
    private void InitTips(int itemId, UISprite itemIcon, UILabel name, GameObject tips)
    {
        ItemData itemdata = ItemDB.Instance.GetItemById(itemId);

        if (itemdata != null)
        {
            itemIcon.atlas = itemdata.atlas;
            itemIcon.spriteName = itemdata.icoName;
            name.text = string.Format(GameConstDB.Instance.GetConstByKey("ScenarioBuyTips"),itemdata.name);
            // The tips marker is shown only while the player doesn't own the item.
            tips.SetActive(!GameMainController.Instance.GetPackageNetData.OwnedItem(itemId));
        }
        else
        {
            // An unknown item hides the marker and writes its id into the name label.
            tips.SetActive(false);
            name.text = string.Format("Not item Res ,item Id is {0}", itemId);
        }
    }

    /// <summary>
    /// 初始化引导穿戴按钮
    /// </summary>
    private void InitClickBtn()
    {
        // Outside the bag all three buttons show GO and can't dress; from the bag, each depends on
        // whether its item is owned.
        if (isBag == false)
        {
            for (int i = 0; i < 3; i++)
            {
                SetBtnState(i, false);
            }
        }
        else
        {
            SetBtnState(0, GlobalFunc.OwnItem(leveldata.FuzzyTip));
            SetBtnState(1, GlobalFunc.OwnItem(leveldata.PrimaryTip));
            SetBtnState(2, GlobalFunc.OwnItem(leveldata.AdvancedTip));
        }
    }

    /// <summary>
    /// 设置引导按钮状态（是否能够穿戴）
    /// </summary>
    private void SetBtnState(int index,bool isDress)
    {
        // The bounds checks let clickBtns hold fewer than three entries.
        if (clickBtns.Length > index)
        {
            clickBtns[index].spriteName = isDress == false ? GO_BTN_NAME : PUTON_BTN_NAME;
        }
        if (canDress.Length > index)
        {
            canDress[index] = isDress;
        }
    }

    private void ShowTips(int id, GameObject label)
    {
        label.gameObject.SetActive(true);
        // The "Have" child is shown when the item isn't owned.
        label.gameObject.transform.FindChild("Have").gameObject.SetActive(!GameMainController.Instance.GetPackageNetData.OwnedItem(id));
    }

    //****************************************购买穿戴提示接口
    /// <summary>
    /// 响应点击事件
    /// </summary>
    public void OnBuyTipsClick(Transform trans)
    {
        RewardType tokenType = RewardType.Gold;
        int cost = 0;
        EDressTipsType type = EDressTipsType.Fuzzy;

        // The clicked button's name selects the tip; any other name keeps the defaults of gold,
        // cost 0 and the fuzzy type.
        switch (trans.name)
        {
            case "preFirstTips":
                {
                    tokenType = RewardType.Gold;
                    cost = m_leveldata.FuzzyTipsCostGold;
                    type = EDressTipsType.Fuzzy;
                    break;
                }
            case "Primary":
                {
                    tokenType = RewardType.Diamond;
                    cost = m_leveldata.PrimaryTipCostDiamond;
                    type = EDressTipsType.Primary;
                    break;
                }
            case "Advance":
                {
                    tokenType = RewardType.Diamond;
                    cost = m_leveldata.AdvancedTipCostDiamond;
                    type = EDressTipsType.Advanced;
                    break;
                }
        }

        // The request is sent only when the balance covers the cost; otherwise the not-enough flow
        // for that token runs.
        if (GlobalFunc.CheckTokenBalance(tokenType, cost))
        {
            BuyDressTipsReq req = new BuyDressTipsReq();
            req.tipsType = type;
            NetworkLogic.SendProto(req);
        }
        else
        {
            GlobalFunc.DoTokenNotEnough(tokenType);
        }
    }

    public void OnBuyTipsRsp(Protocol proto)
    {
        var rsp = proto.GetBody() as BuyDressTipsRsp;
        // Replies without a body are dropped.
        if (null == rsp)
        {
            return;
        }

        // A non-zero error code is shown and nothing changes.
        if (0 != rsp.errCode)
        {
            GlobalFunc.ShowNetworkError(rsp.errCode);
            return;
        }

        // Each case marks the tip bought on the cached level, shows the paid tips, disables the
        // buy button's and the paid tips' colliders, and restarts the mask slide. Update
        // re-enables only the paid tips' collider once the slide reaches 1 s.
        switch (rsp.tipsType)
        {
            case EDressTipsType.Fuzzy:
                if (null != curOtomeLevel)
                    curOtomeLevel.HasBuyFuzzyTips = true;
                PayTipsOne.SetActive(true);
                firstBuyBtn.GetComponent<Collider>().enabled = false;
                PayTipsOne.GetComponent<Collider>().enabled = false;
                mask1SlideTime = 0;
                break;

            case EDressTipsType.Primary:
                if (null != curOtomeLevel)
                    curOtomeLevel.HasBuyPrimaryTips = true;
                PayTipsTwo.SetActive(true);
                secondBuyBtn.GetComponent<Collider>().enabled = false;
                PayTipsTwo.GetComponent<Collider>().enabled = false;
                mask2SlideTime = 0;
                break;

            case EDressTipsType.Advanced:

                if (null != curOtomeLevel)
                    curOtomeLevel.HasBuyAdvancedTips = true;
                PayTipsThree.SetActive(true);
                thirdBuyBtn.GetComponent<Collider>().enabled = false;
                PayTipsThree.GetComponent<Collider>().enabled = false;
                mask3SlideTime = 0;
                break;

            default:
                break;
        }
    }


    /// <summary>
    /// 响应点击小贴士按钮事件（出现）
    /// </summary>
    public void ShowScenarioTip()
    {
        gameObject.SetActive(true);
        // Child 0 is the panel that is tweened; the stored controller is what the hide paths use.
        tweenCtrl = TweenControlTips.ShowTweenControl(transform.GetChild(0).gameObject);
    }

    #region 响应点击事件

    /// <summary>
    /// 响应点击小贴士按钮事件（取消）
    /// </summary>
    public void CancelBtnClick()
    {
        // Without a stored tween controller, cancelling does nothing.
        if(tweenCtrl != null)
            tweenCtrl.HideTweenControl(() =>
            {
                gameObject.SetActive(false);
           
            });
    }
    /// <summary>
    /// 响应点击空白处
    /// </summary>
    public void OnClickBlank()
    {
        if (tweenCtrl != null)
            tweenCtrl.HideTweenControl(() =>
            {
                gameObject.SetActive(false);
 
            });
    }
    #endregion

    #region 响应引导按钮的点击事件
    /// <summary>
    /// 点击按钮1
    /// </summary>
    public void OnOriginFirstClick()
    {
        // The item is dressed only when this button allows it and a callback was given; otherwise
        // its detail panel opens.
        if (canDress[0] && OnDressUp != null)//如果可以穿戴
        {
            OnDressUp(firsttips);
        }
        else//否则打开包裹详细面板
        {
            ShowDetail(firsttips);
        }
    }


    /// <summary>
    /// 点击按钮2
    /// </summary>
    public void OnOriginSecondClick()
    {
          if (canDress[1] && OnDressUp != null)
          {
              OnDressUp(secondtips);
          }
          else
          {
              ShowDetail(secondtips);
          }
    }

    /// <summary>
    /// 点击按钮3
    /// </summary>
    public void OnOriginThirdClick()
    {
          if (canDress[2] && OnDressUp != null)
          {
              OnDressUp(thirdtips);
          }
          else
          {
              ShowDetail(thirdtips);
          }
    }


    /// <summary>
    /// 展示详细面板
    /// </summary>
    /// <param name="itemId">物品id</param>
    private void ShowDetail(int itemId)
    {
        // Without a tween controller no detail panel opens.
        if (null == tweenCtrl)
        {
            return;
        }
        tweenCtrl.HideTweenControl(() =>
        {
            gameObject.SetActive(false);
            bool showBtn = GameMainController.Instance.GetPackageNetData.OwnedItem(itemId);
            // The second option is "1" when the item isn't owned and "0" when it is.
            detailCtrl = DetailController.ShowItemDetail(itemId, new string[] { "true", showBtn == false ? "1" : "0" });
            // ReshowTips is subscribed so that closing the detail panel reopens this popup.
            detailCtrl.OnClosed += ReshowTips;
        });
    }


    /// <summary>
    /// 取消详细面板后，重新打开提示面板
    /// </summary>
    private void ReshowTips()
    {
        gameObject.SetActive(true);
        // The popup reopens with the same tween controller, then the handler unsubscribes, so it
        // runs once per detail panel.
        tweenCtrl.ShowTweenControl();
        if (null != detailCtrl)
        {
            detailCtrl.OnClosed -= ReshowTips;
        }

    }

    #endregion

    void Update()
    {
        if (mask1SlideTime < 1)
        {
            // x goes from -490 to -60 at twice the slide time and stays at -60 after 0.5 s because
            // Lerp clamps; at 0.25 s it is -275. The slide counts as done only at 1 s.
            mask1.localPosition = new Vector3(Mathf.Lerp(-490.0f, -60.0f, 2.0f * mask1SlideTime), 0, 300);
            mask1SlideTime += Time.deltaTime;
        }
        else
        {
            PayTipsOne.GetComponent<Collider>().enabled = true;
        }

        if (mask2SlideTime < 1)
        {
            mask2.localPosition = new Vector3(Mathf.Lerp(-490.0f, -60.0f, 2.0f * mask2SlideTime), 0, 300);
            mask2SlideTime += Time.deltaTime;
        }
        else
        {
            PayTipsTwo.GetComponent<Collider>().enabled = true;
        }

        if (mask3SlideTime < 1)
        {
            mask3.localPosition = new Vector3(Mathf.Lerp(-490.0f, -60.0f, 2.0f * mask3SlideTime), 0, 300);
            mask3SlideTime += Time.deltaTime;
        }
        else
        {
            PayTipsThree.GetComponent<Collider>().enabled = true;
        }
    }
    
}
