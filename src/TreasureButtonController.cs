/*
 * Shows one treasure-box draw button with its price, discount label, remaining free uses and a
 * countdown. The countdown is either the wait before an event starts or the cooldown until the
 * next free use. Show looks up the box's static data by type, stores the server values, then
 * refreshes the discount, cost, free-count and countdown displays. LateUpdate counts both timers
 * down one real second per step; an expired cooldown goes through AfterCoolDown and an expired
 * wait through AfterWait. Waiting takes priority over cooldown in both the label and the tick.
 */
using System;
using UnityEngine;

public class TreasureButtonController : MonoBehaviour
{
    /// <summary>
    /// 消耗类型
    /// </summary>
    [SerializeField]
    private UISprite CostTypeUI;

    /// <summary>
    /// 实际消耗数值
    /// </summary>
    [SerializeField]
    private UILabel CostValueUI;

    /// <summary>
    /// 免费次数
    /// </summary>
    [SerializeField]
    private UILabel FreeTimesUI;
    
    /// <summary>
    /// 冷却时间
    /// </summary>
    [SerializeField]
    private UILabel CoolDownUI;

    /// <summary>
    /// 折扣数
    /// </summary>
    [SerializeField]
    private UILabel DiscountUI;

    /// <summary>
    /// 免费次数面板
    /// </summary>
    [SerializeField]
    private GameObject FreeNumberGO;

    /// <summary>
    /// 消耗面板
    /// </summary>
    [SerializeField]
    private GameObject CostGO;

    /// <summary>
    /// 冷却时间面板
    /// </summary>
    [SerializeField]
    private GameObject CoolDownGO;

    /// <summary>
    /// 折扣数量
    /// </summary>
    [SerializeField]
    private GameObject DiscountGO;
    
    /// <summary>
    /// 免费字母
    /// </summary>
    [SerializeField]
    private GameObject FreeGO;
    
    /// <summary>
    /// 真实消耗数值（计算优惠之后）
    /// </summary>
    private int realCostValue;

    /// <summary>
    /// 免费次数
    /// </summary>
    private int freeTimes;


    private TreasureBoxData curData;

    /// <summary>
    /// Seconds left until the next free use; this is also the value the TimeSpan in SetCoolDownTime
    /// is built from.
    /// </summary>
    private int coolDownTime;

    private int waitTime;

    /// <summary>
    /// Real time of the last one-second tick. Each tick advances it by exactly 1 instead of setting
    /// it to the current time.
    /// </summary>
    private float LastTime;

    /// <summary>
    /// 真实消耗数值（计算优惠之后)属性
    /// </summary>
    public int RealCostValue { get { return realCostValue; } }
    
    /// <summary>
    /// 免费次数属性
    /// </summary>
    public int FreeTimes 
    { 
        get 
        { 
            return freeTimes;
        } 
        set
        {
            freeTimes = value;
        }
    }

    /// <summary>
    /// 数据
    /// </summary>
    public TreasureBoxData CurData { get { return curData; } }

    /// <summary>
    /// 是否在进入冷却状态
    /// </summary>
    private bool IsCoolDown
    {
        get
        {
            // The cooldown counts only while free uses are below MaxFreeTimes. Once they are full,
            // any leftover positive coolDownTime is ignored.
            if (curData == null)
            {
                return false;
            }
            if (freeTimes >= curData.MaxFreeTimes)
            {
                return false;
            }
            if (coolDownTime > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 是否进在活动开始前等待
    /// </summary>
    private bool IsWait
    {
        get
        {
            return waitTime > 0;
        }
    }

    /// <summary>
    /// 显示（供外部调用），主体在于加载数据。
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="free">免费次数</param>
    /// <param name="coolDown">冷却时间</param>
    /// <param name="cost">真实消耗，由网络数据带来，搞活动时可能优惠等等。</param>
    /// <param name="wait">待活动开始，等待时间</param>
    public void Show(int type, int free, int coolDown, int cost, int wait)
    {
        TreasureBoxData tmp = TreasureBoxDB.Instance.GetTreasureBoxDataByType(type);
        // A type with no data leaves every field and display unchanged.
        if (tmp != null)
        {
            curData = tmp;
            freeTimes = free;
            coolDownTime = coolDown;
            realCostValue = cost;
            waitTime = wait;
            SetDiscount(tmp.CostValue, realCostValue, tmp);
            SetCost(curData.CostValue, realCostValue, curData.CostType);
            SetFreeTime();
            JudgeTime();
        }
    }

    /// <summary>
    /// 设置冷却时间
    /// </summary>
    private void SetCoolDownTime()
    {
        // Days are folded into the hour field: 90061 seconds is 1 day 1 h 1 min 1 s and shows as
        // 25, 01, 01.
        TimeSpan span = new System.TimeSpan(0, 0, coolDownTime);
        CoolDownUI.text = string.Format(GameConstDB.Instance.GetConstByKey("TreasureBoxCoolDownTime"),
            ((span.Days * 24 + span.Hours).ToString("d2")),
            span.Minutes.ToString("d2"),
            span.Seconds.ToString("d2"));
    }

    /// <summary>
    /// 获取等待时间
    /// </summary>
    private void SetWaitTime()
    {
        TimeSpan span = new System.TimeSpan(0, 0, waitTime);
        CoolDownUI.text = string.Format(GameConstDB.Instance.GetConstByKey("TreasureBoxWaitTime"),
            ((span.Days * 24 + span.Hours).ToString("d2")),
            span.Minutes.ToString("d2"),
            span.Seconds.ToString("d2"));
    }

    /// <summary>
    /// 显示剩余免费次数
    /// </summary>
    private void SetFreeTime()
    {
        // A box with no free uses hides the free-count panel. Otherwise the panel shows the
        // current count against the maximum.
        if (curData.MaxFreeTimes <= 0)
        {
            FreeNumberGO.SetActive(false);
        }
        else
        {
            FreeTimesUI.text = string.Format(GameConstDB.Instance.GetConstByKey("TreasureBoxFree"), freeTimes, curData.MaxFreeTimes);
            FreeNumberGO.SetActive(true);
        }
        SetCostOrFree();
    }
    /// <summary>
    /// 设定Cost还是Free
    /// </summary>
    private void SetCostOrFree()
    {
        // The free label replaces the price only when a free use is left and no event wait is
        // running. During a wait the price shows even if free uses remain.
        if (freeTimes > 0 && waitTime <= 0)
        {
            FreeGO.SetActive(true);
            CostGO.SetActive(false);
        }
        else
        {
            FreeGO.SetActive(false);
            CostGO.SetActive(true);
        }
    }

    /// <summary>
    /// 判断冷却时间
    /// </summary>
    private void JudgeTime()
    {
        // LastTime is reset to now on entering a countdown, so the first decrement happens one
        // real second later.
        if (IsWait)
        {
            LastTime = Time.realtimeSinceStartup;
            CoolDownGO.SetActive(true);
            SetWaitTime();
        }
        else if (IsCoolDown)
        {
            LastTime = Time.realtimeSinceStartup;
            CoolDownGO.SetActive(true);
            SetCoolDownTime();
        }
        else
        {
            CoolDownGO.SetActive(false);
        }
    }

    /// <summary>
    /// 加载 消费数据
    /// </summary>
    /// <param name="costValue">原始消耗数值</param>
    /// <param name="realCostValue">实际消耗数值</param>
    /// <param name="costType">消耗类型</param>
    private void SetCost(int costValue, int realCostValue,Protocols.RewardType costType)
    {
        if (CostValueUI != null)
        {
            CostValueUI.text = realCostValue.ToString();
        }
        if (CostTypeUI != null)
        {
            CostTypeUI.spriteName = costType.ToString();
        }
    }

    /// <summary>
    /// 折扣数加载
    /// </summary>
    /// <param name="costValue">原始消耗数值</param>
    /// <param name="realCostValue">实际消耗数值</param>
    /// <param name="data">数据</param>
    private void SetDiscount(int costValue, int realCostValue, TreasureBoxData data)
    {
        if (DiscountGO != null)
        {
            if (costValue == realCostValue)//折扣为0或者没有真实数据
            {
                DiscountGO.SetActive(false);
            }
            else //有折扣
            {
                // The ratio is computed in integer arithmetic before it becomes a float, so cost
                // 100 with real cost 75 gives 750 / 100 = 7, not 7.5.
                float discountTenths = realCostValue * 10 / costValue;
                DateTime etime;
                // An end time that parses and lies in the future selects the activity discount
                // text. An unparsable or past end time selects the plain discount text.
                if (System.DateTime.TryParse(data.DiscountEndTime, out etime))
                {
                    if (System.DateTime.Compare(etime, System.DateTime.Now) > 0)
                    {
                        DiscountUI.text = string.Format(GameConstDB.Instance.GetConstByKey("ActivityDiscountNumber"), discountTenths);
                    }
                    else
                    {
                        DiscountUI.text = string.Format(GameConstDB.Instance.GetConstByKey("DiscountNumber"), discountTenths);
                    }
                }
                else
                {
                    DiscountUI.text = string.Format(GameConstDB.Instance.GetConstByKey("DiscountNumber"), discountTenths);
                }
                DiscountGO.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 冷却结束后免费次数+1
    /// </summary>
    private void AfterCoolDown()
    {
        freeTimes++;
        // Reaching the maximum stops the cooldown. Otherwise a new cooldown starts from
        // RecoveryTime taken as minutes, so 5 gives 300 seconds.
        if (freeTimes >= curData.MaxFreeTimes)
        {
            coolDownTime = 0;
        }
        else
        {
            coolDownTime = curData.RecoveryTime * 60;
        }

        SetFreeTime();
        JudgeTime();
    }

    /// <summary>
    /// 活动开始倒计时开始之后(除非重进Scene,此方法限制了只能活动开始之后才能显示。)
    /// </summary>
    private void AfterWait()
    {
        SetFreeTime();
        JudgeTime();
    }


    /// <summary>
    /// 计时+数值更改
    /// </summary>
    private void LateUpdate()
    {
        if (IsWait)
        {
            // realtimeSinceStartup ignores timeScale, so the countdown runs while the game is
            // paused. Because LastTime moves one second per tick, a gap of several seconds is
            // caught up one second per frame.
            if (Time.realtimeSinceStartup > LastTime + 1f)
            {
                LastTime++;
                waitTime--;
                SetWaitTime();
                if (waitTime <= 0)
                {
                    AfterWait();
                }
                // The cooldown keeps ticking during the wait, but its label is not refreshed
                // because CoolDownUI holds the wait text. Once the wait ends, AfterWait's
                // JudgeTime switches the label.
                if (IsCoolDown)
                {
                    coolDownTime--;
                    if (coolDownTime <= 0)
                    {
                        AfterCoolDown();
                    }
                }
            }
        }
        else if (IsCoolDown)
        {
            if (Time.realtimeSinceStartup > LastTime + 1f)
            {
                LastTime++;
                coolDownTime--;

                SetCoolDownTime();
                if (coolDownTime <= 0)
                {
                    AfterCoolDown();
                }
                if (IsWait)
                {
                    waitTime--;
                }
            }
        }
    }

}
