/*
 * Extends the NGUI UIButton with a click sound, an optional effect played before the click
 * handlers run, a lockout against rapid repeat clicks, open/close sprite switching, and gating by
 * system shield and system unlock state with tip badges. Start copies onClick into defaultevetList
 * before InitOtomeBtn may replace onClick with a shield or locked-system handler, and a later
 * unlock puts that list back. A click runs OnClick, then the DelayToExecute coroutine shows the
 * effect for Duration seconds, invokes onClick, and schedules a timer that clears isInClicking
 * after ClickingTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIButtonScale))]
public class OtomeButton : UIButton
{
    //英雄独特的按钮事件
    public enum Type
    {
        Common = 0,
        SystemUnlock,
    };

    //Number类表示数字,Common类表示小红点,Text类表示文本,None表示无Tips提示
    public enum TipsType
    {
        None = 0,
        Common,
        Number,
        Text
    }

    /// <summary>
    /// Effect resource loaded for the Normal and Main effect types when GameMainController returns
    /// none.
    /// </summary>
    const string EFFECT_NAME = "click";

    public SoundEffect Sound;
    public UIEffectType EffectType;
    public float Duration;
    /// <summary>
    /// Set on an accepted click and cleared by the timer scheduled in DelayToExecute; while true,
    /// OnClick ignores presses.
    /// </summary>
    private bool isInClicking;
    private GameObject effect;
    //缓存Normal状态下的ButtonScale
    private UIButtonScale myButtonScale;
    //缓存Normal状态下的UISprite
    private UISprite mySprite;
    /// <summary>
    /// Pressed scale is Vector3.one times this value, e.g. 0.9 gives (0.9, 0.9, 0.9); hover scale
    /// stays at one.
    /// </summary>
    public float ScalingRatio = 1f;
    //切换时显示的按钮名字
    public string OpenIconName = String.Empty;
    public string CloseIconName = String.Empty;
    public float ClickingTime = 0.5f;
    //用来判断是否受系统影响
    [HideInInspector]
    [SerializeField]
    private Type mType;
    //定时器
    private Timer.TimerHandler mTimerHander;
    //系统类型
    [SerializeField]
    [HideInInspector]
    private Protocols.ESystemType mUnlockType;
    //首次解锁的粒子项目
    [SerializeField]
    [HideInInspector]
    private string mFirstEffectRes;
    //非解锁的点击事件
    private List<EventDelegate> defaultevetList;

    private GameObject newEffect;
    //接口绑定
    private EventTag mEventTag;
    //提示类型
    [HideInInspector]
    private TipsType mTipsType = TipsType.Common;
    //提示普通样式引用
    [HideInInspector]
    [SerializeField]
    private UISprite mCommonTipSprite;
    //提示数据样式引用
    [SerializeField]
    [HideInInspector]
    private UILabel mNumberLabel;
    //提示文本样式引用
    [HideInInspector]
    [SerializeField]
    private UILabel mDesLabel;
    //需要显示的文本
    [HideInInspector]
    [SerializeField]
    private String mDesString;
    //是否延迟
    [HideInInspector]
    [SerializeField]
    private bool mIsDelay = true;

    /// <summary>
    /// GameMoudle.Null skips the shield check entirely.
    /// </summary>
    public GameMoudle moudle;

    /// <summary>
    /// Set by InitSystemShieldStatus; while true, InitSystemUnlockStatus returns early so the
    /// shield handler stays in onClick.
    /// </summary>
    private bool isShield;

    private bool isOpen = true;

    /// <summary>
    /// Looked up once through GetComponent and then cached; RequireComponent on the class puts the
    /// component on the object.
    /// </summary>
    private UIButtonScale MyButtonScale
    {
        get
        {
            if (myButtonScale == null)
            {
                myButtonScale = GetComponent<UIButtonScale>();
            }
            return myButtonScale;
        }
    }
    private UISprite MySprite
    {
        get
        {
            if (mySprite == null)
            {
                mySprite = GetComponent<UISprite>();
            }
            return mySprite;
        }
    }
    #region MONOBEHAVIOUR
    /// <summary>
    /// The copy into defaultevetList must come before InitOtomeBtn, because the shield and unlock
    /// checks may clear onClick.
    /// </summary>
    void Start()
    {
        MyButtonScale.hover = Vector3.one;
        MyButtonScale.pressed = Vector3.one * ScalingRatio;
        isInClicking = false;
        defaultevetList = new List<EventDelegate>(onClick);
        InitOtomeBtn();
    }

    /// <summary>
    /// Releases the effect, the event subscription and any pending lockout timer so none of them
    /// outlives the button.
    /// </summary>
    void OnDestroy()
    {
        //销毁时做解注册操作
        if (effect)
        {
            Destroy(effect);
        }

        if (mEventTag != null)
        {
            EventController.Instance.EventSystem.DetachHandler(mEventTag);
        }

        if (mTimerHander != null)
        {
            mTimerHander.RemoveTimer();
        }
    }
    #endregion
    #region  PUBLIC METHODS

    /// <summary>
    /// Sets the event.
    /// </summary>
    public void SetEvent(EventDelegate eventHandle)
    {
        // Replaces every handler; defaultevetList is not updated, so a later unlock restore puts
        // the Start-time handlers back.
        onClick.Clear();
        onClick.Add(eventHandle);
    }
    /// <summary>
    /// Sets the event.
    /// </summary>
    public void SetEvent(MonoBehaviour target, string name)
    {
        onClick.Clear();
        onClick.Add(new EventDelegate(target, name));
    }

    /// <summary>
    /// Sets the scale.
    /// </summary>
    /// <param name="ratio">Ratio.</param>
    public void SetScale(float ratio)
    {
        ScalingRatio = ratio;
        MyButtonScale.hover = Vector3.one;
        MyButtonScale.pressed = Vector3.one * ScalingRatio;
    }

    /// <summary>
    /// Sets the sound.
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetSound(SoundEffect type)
    {
        Sound = type;
    }

    /// <summary>
    /// Sets the effect.
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetEffect(UIEffectType type, float time)
    {
        Duration = time;
        // The effect object is loaded only when the type changes to a non-None value; choosing
        // None keeps any loaded effect, but DelayToExecute skips it while the type is None.
        if ((type == this.EffectType) || (type == UIEffectType.None))
        {
            this.EffectType = type;
            return;
        }
        else
        {
            this.EffectType = type;
            effect = GetUIEffectByType(this.EffectType);
        }
    }

    public void SetSwitchState(bool flag)
    {
        // Without both icon names it only logs, and isOpen keeps its old value.
        if (!string.IsNullOrEmpty(OpenIconName) && !string.IsNullOrEmpty(CloseIconName))
        {
            isOpen = flag;
            if (flag)
            {
                MySprite.spriteName = OpenIconName;
                // Setting normalSprite too makes the button's normal state use the new icon.
                normalSprite = OpenIconName;
            }
            else
            {
                MySprite.spriteName = CloseIconName;
                normalSprite = CloseIconName;
            }
        }
        else
        {
            Logger.Log("Please set the icon name");
        }
    }

    public bool GetSwitchState()
    {
        return isOpen;
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public void ResetButton()
    {
        // Any effect object already loaded stays cached.
        Sound = SoundEffect.None;
        EffectType = UIEffectType.None;
        Duration = 0f;
    }

    public void SetSprite(UIAtlas atlas, string spriteName)
    {
        var button = this.GetComponent<UISprite>();
        if (button == null)
            return;

        if (atlas != null)
            button.atlas = atlas;

        // A null name keeps the current sprites; otherwise all four state sprites get the same
        // name so hover and press do not change the image.
        if (spriteName != null)
        {
            button.spriteName = spriteName;
            hoverSprite = spriteName;
            pressedSprite = spriteName;
            normalSprite = spriteName;
            disabledSprite = spriteName;
        }
    }
    #endregion
    #region  PRIVATE METHODS
    protected override void OnClick()
    {
        // Presses during the lockout are dropped, including those during the effect wait.
        if (isInClicking)
        {
            return;
        }
        isInClicking = true;
        if (Sound != SoundEffect.None)
        {
            AudioController.Instance.PlayUISoundEffect(Sound);
        }
        StartCoroutine(DelayToExecute());
    }

    GameObject GetUIEffectByType(UIEffectType type)
    {
        // The controller lookup reads the EffectType field and the fallback switch reads the
        // parameter; every caller here sets or passes EffectType, so both agree.
        GameObject ret = GameMainController.Instance.GetUIEffectByType(EffectType);
        if (ret == null)
        {
            switch (type)
            {
                case UIEffectType.Normal:
                case UIEffectType.Main:
                    ret = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, EFFECT_NAME);
                    break;
            }
        }
        if (ret != null)
        {
            // Loaded effects start hidden; DelayToExecute activates them on click.
            ret.SetActive(false);
        }
        return ret;
    }

    IEnumerator<WaitForSeconds> DelayToExecute()
    {
        if ((EffectType != UIEffectType.None) &&mIsDelay)
        {
            if (effect == null)
            {
                effect = GetUIEffectByType(EffectType);
            }
            if (effect != null)
            {
                // Turning it off before reparenting and on again makes each click activate the
                // effect afresh at the button's centre.
                effect.SetActive(false);
                effect.transform.parent = transform;
                effect.transform.localPosition = Vector3.zero;
                effect.SetActive(true);
                yield return new WaitForSeconds(Duration);
                effect.SetActive(false);
            }
        }
        // UIButton.current is shared by all buttons; the handlers run only if no other button is
        // dispatching and this one is enabled, and current is reset afterwards.
        if (current == null && isEnabled)
        {

            UIButton.current = this;
            //处理乐观锁起作用后 依然点击问题
            EventDelegate.Execute(onClick);
            UIButton.current = null;
        }
        // The lockout covers the effect wait plus ClickingTime, e.g. Duration 0.3 and ClickingTime
        // 0.5 accept the next click about 0.8 s after this one. The handle is kept so OnDestroy
        // can cancel the timer.
        mTimerHander = Timer.RegSchedule(ClickingTime, () =>{
            isInClicking = false;
        },false);
    }
    //初始化各个系统入口按钮
    private void InitOtomeBtn()
    {
        // Shield status is set first because InitSystemUnlockStatus reads isShield.
        InitSystemShieldStatus();

        if (mType == Type.SystemUnlock)
        {
            //只有需要开启的才做系统解注册需要
            RegInfo();
            InitSystemUnlockStatus();
        }
    }
    //初始化解锁条件
    private void InitSystemUnlockStatus()
    {
        if (isShield)
        {
            return;
        }

        if (GlobalFunc.CheckField("OtomeButton.InitSystemUnlockStatus", GameMainController.Instance))
        {
            var data = GameMainController.Instance.GetSystemUnlockStatus(mUnlockType);
            // A locked system gets a single handler that shows the unlock description instead of
            // the normal actions.
            if (!data.IsUnlocked)
            {
                onClick.Clear();
                onClick.Add(new EventDelegate(OnDisableClick));
            }
            else
            {
                if (data.IsFirst)
                {
                    DisplayEffect();
                    data.IsFirst = false;
                    GameMainController.Instance.SystemUnlockData[mUnlockType] = data;
                }
                if (defaultevetList != null)
                {
                    // Assigns the cached list itself, so from here onClick and defaultevetList are
                    // the same list object.
                    onClick = defaultevetList;
                }
            }
        }
    }

    // 显示首次解锁效果
    private void DisplayEffect()
    {
        if (!String.IsNullOrEmpty(mFirstEffectRes))
        {
            // The effect is loaded and parented once, then only reactivated on later first-unlock
            // displays.
            if (newEffect == null)
            {
                newEffect = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, mFirstEffectRes);
                newEffect.transform.parent = transform;
            }
            newEffect.SetActive(true);
        }
    }

    //关闭系统解锁时的监听
    private void OnDisableClick()
    {
        TipsManager.Instance.ShowSmallTips(SystemUnlockDB.Instance.GetUnlockDesBySystemType(mUnlockType));
    }

    //注册
    private void RegInfo()
    {
        // The subscription handle is kept in mEventTag for OnDestroy to detach.
        if (mTipsType != TipsType.None)
        {
            mEventTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventSystemStatusUpdate>>(
                EventId.Event_SystemInfoUpdate, UpdateBtnInfo);
        }
    }
    /// <summary>
    /// 由GameMainController在解锁条件更新时来调用（不包括开启系统时调用）
    /// 需要内存管理
    /// </summary>
    /// <param name="updateInfo">Update info.</param>
    public void UpdateBtnInfo(EventSystemStatusUpdate updateInfo)
    {
        // Updates for other system types are ignored; a matching one re-evaluates the lock before
        // setting tips.
        if (updateInfo.EsystemType != mUnlockType)
        {
            return;
        }
        InitSystemUnlockStatus();
        // Example: with mTipsType Number and ValueCout 3, only the number label is shown and reads
        // "3"; Text shows mDesString instead.
        bool flag = updateInfo.ValueCout > 0;
        // A count of zero or less hides the tip objects.
        if (flag)
        {
            if (mCommonTipSprite != null)
            {
                mCommonTipSprite.gameObject.SetActive(mTipsType == TipsType.Common);
            }
            if (mNumberLabel != null)
            {
                mNumberLabel.gameObject.SetActive(mTipsType == TipsType.Number);
            }
            if (mDesLabel != null)
            {
                mDesLabel.gameObject.SetActive(mTipsType == TipsType.Text);
            }
            if (mTipsType == TipsType.Number)
            {
                if (mNumberLabel != null)
                {
                    mNumberLabel.text = updateInfo.ValueCout.ToString();
                }
            }
            else if (mTipsType == TipsType.Text)
            {
                if (mDesLabel != null)
                {
                    mDesLabel.text = mDesString;
                }
            }
        }
        else
        {
            if (mCommonTipSprite != null)
            {
                mCommonTipSprite.gameObject.SetActive(false);
            }
            if (mNumberLabel != null)
            {
                mNumberLabel.gameObject.SetActive(false);
            }
            if (mDesLabel != null)
            {
                mDesLabel.gameObject.SetActive(false);
            }
        }
    }

    //设置系统屏蔽的状态
    public void InitSystemShieldStatus()
    {
        // Buttons not tied to a module are never shielded.
        if (moudle == GameMoudle.Null)
        {
            return;
        }

        if (GlobalFunc.CheckField("OtomeButton.initLockcCondition", GameMainController.Instance))
        {
            // SetSwitchState changes the sprite only when both icon names are set; otherwise it
            // only logs.
            isShield = SystemShield.CheckMoudleIsShield(moudle);
            SetSwitchState(!isShield);
            if (isShield)
            {
                // A shielded button gets a single handler that shows the "StayTuned" constant as a
                // tip.
                onClick.Clear();
                onClick.Add(new EventDelegate(OnShieldClick));
            }
        }
    }

    //关闭系统屏蔽
    private void OnShieldClick()
    {
        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("StayTuned"));
    }
    #endregion
}
