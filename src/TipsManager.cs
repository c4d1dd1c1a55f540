/*
 * Shows the game's pop-up tips, loading each kind's prefab through ResourceMgr on first use and
 * caching its controller for later calls. Ordinary tips form a stack: m_AllTips holds every loaded
 * TipsController and m_CurIndex marks the next slot to fill. ShowTips reuses or loads the
 * controller at that slot and advances the index, HideOneTips steps it back, and HideAllTips
 * destroys them all and starts over. Small, crystal, achievement, buy-gold and topmost tips each
 * keep one cached controller, system tips keep one per type, and notice tips are loaded on every
 * call. The instance is published in Awake and withdrawn in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// can add lots of tips...
public class TipsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and nulled in OnDestroy; ShowTopmostTips checks it, but the instance methods
    /// are reached only through it.
    /// </summary>
    public static TipsManager Instance;

    /// <summary>
    /// Prefab names passed to ResourceMgr.LoadAsset; system tips use their enum name instead.
    /// </summary>
    public string TipsTemplate = "Template_Tips";
    public string SmallTemplate = "Template_SmallTips";
    public string NoticeTemplate = "Template_NoticeTips";
    public string CrystalCompound = "CrystalCompound";
    public string AchievementTips = "Template_Achievement";

    private string buyGoldTipsName = "Tips/BuyGoldTips";

    [SerializeField]
    int m_StartPanelDepth = 5;

    /// <summary>
    /// Counts the stack slots in use; the next ShowTips fills m_AllTips at this index.
    /// </summary>
    private int m_CurIndex;
    private List<TipsController> m_AllTips = new List<TipsController>();

    /// <summary>
    /// One cached controller per system tip type, filled only after a successful load.
    /// </summary>
    private Dictionary<ESystemTipsType, UI_SystemTipsController> m_CacheSystemTips = new Dictionary<ESystemTipsType, UI_SystemTipsController>();
    SmallTipsController mCacheTips;
    BuyGoldTips buyGoldTips;
    CrystalCompoundController mCacheCrystalTips;
    AchievementTips mAchievementTips;

    void Awake()
    {
        Instance = this;
    }

    public void ShowCrystalCompound(int level)
    {
        // Loaded once; after that the cached controller is reused, and a failed load is retried on
        // the next call.
        if (mCacheCrystalTips == null)
        {
            GameObject go = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, CrystalCompound);
            if (go)
            {
                CrystalCompoundController ctl = go.GetComponent<CrystalCompoundController>();
                if (ctl != null)
                {
                    mCacheCrystalTips = ctl;
                }
                else
                {
                    Logger.LogWarning("Get crystal compound fialed !");
                }
            }
        }

        if (mCacheCrystalTips != null)
        {
            mCacheCrystalTips.Show(level);
        }
    }
    
    //Show小提示框
    public GameObject ShowTips(TipsType type, string info, Action okHandler, Action cancelHandler, bool useScale, string strOK, string strCancel)
    {
        TipsController tips = null;

        // An existing slot is reused. Worked example: after three shows and two HideOneTips calls
        // the index is 1, so the next ShowTips reuses m_AllTips[1] and loads nothing.
        if (m_AllTips.Count > m_CurIndex)
            tips = m_AllTips[m_CurIndex];

        if (tips == null)
        {
            GameObject tipsTemplate = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, TipsTemplate);
            if (tipsTemplate)
            {
                tips = tipsTemplate.GetComponent<TipsController>();
            }

            if (tips != null)
            {
                UIPanel panel = tips.GetComponent<UIPanel>();
                if (panel != null)
                {
                    // Depth is set before the Add, so the first tip gets exactly
                    // m_StartPanelDepth.
                    panel.depth = m_StartPanelDepth + m_AllTips.Count;
                }

                m_AllTips.Add(tips);
            }
            else
            {

                Logger.LogWarning("tipsTemplate can't instantiate as TipsController.");
            }
        }

        // The index advances only when a tip could be loaded.
        if (tips == null)
            return null;

        m_CurIndex++;

        tips.SetTipsInfo(type, info, okHandler, cancelHandler, useScale, strOK, strCancel);

        return tips.gameObject;
    }

    public GameObject ShowTips(TipsType type, string info, Action okHandler = null, Action cancelHandler = null, bool useScale = true)
    {
        // Empty button texts are passed through for the OK and cancel labels.
        return ShowTips(type, info, okHandler, cancelHandler, useScale, string.Empty, string.Empty);
    }

    //Show无处理，无动画的小提示框
    public void ShowSmallTips(string info)
    {
        // Loaded once and cached; if loading fails, the next call tries again.
        if (mCacheTips == null)
        {
            GameObject go = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, SmallTemplate);
            if (go)
            {
                SmallTipsController ctl = go.GetComponent<SmallTipsController>();
                if (ctl != null)
                {
                    mCacheTips = ctl;
                }
                else
                {
                    Logger.LogWarning("Get SmallTipsController fialed !");
                }
            }
        }
        if (mCacheTips != null)
        {
            mCacheTips.Show(info);
        }
    }

    public void ShowSuitComplateTips(string title, string info, System.Action onClose)
    {
        // The achievement controller is shared with ShowAchievementReachTips, so whichever runs
        // first loads it for both.
        if (null == mAchievementTips)
        {
            GameObject go = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, AchievementTips);
            if (go)
            {
                AchievementTips tips = go.GetComponent<AchievementTips>();
                if (tips != null)
                {
                    mAchievementTips = tips;
                }
                else
                {
                    Logger.LogWarning("Get AchievementTips fialed !");
                }
            }
        }

        if (mAchievementTips != null)
        {
            mAchievementTips.Show(title, info, onClose);
            // The sound plays only when the tip was actually shown.
            AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger16);
        }
    }

    public void ShowAchievementReachTips(AchievementData data, System.Action onClose, Action<AchievementData> onAchiClick)
    {
        if (null == mAchievementTips)
        {
            GameObject go = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, AchievementTips);
            if (go)
            {
                AchievementTips tips = go.GetComponent<AchievementTips>();
                if (tips != null)
                {
                    mAchievementTips = tips;
                }
                else
                {
                    Logger.LogWarning("Get AchievementTips fialed !");
                }
            }
        }

        if (mAchievementTips != null)
        {
            mAchievementTips.Show(data, onClose, onAchiClick);
            AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger16);
        }
    }

    public bool IsAchievementTipsShowing
    {
        get
        {
            // Reads false when the achievement tip was never loaded.
            return (null != mAchievementTips) && mAchievementTips.IsShowing;
        }
    }

    #region 1.4 New System Tip    
    public UI_SystemTipsController ShowSystemTips(ESystemTipsType tipsType, params object[] tipsParams)
    {
        UI_SystemTipsController tipsController = null;
        // A cached controller gets the parameters forwarded unchanged, without any reload.
        if (m_CacheSystemTips.TryGetValue(tipsType, out tipsController) && tipsController != null)
        {
            tipsController.ShowTips(tipsParams);
            return tipsController;
        }

        // The prefab name is the enum value's name.
        GameObject template = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, tipsType.ToString());
        if (template != null)
        {
            tipsController = template.GetComponent<UI_SystemTipsController>();
            if (tipsController != null)
            {
                // Cached only when the component is found; otherwise this returns null and the
                // next call loads again.
                m_CacheSystemTips[tipsType] = tipsController;
                tipsController.ShowTips(tipsParams);
            }
            else
            {
                Logger.LogWarning("System tips : {0} can't find component UI_SystemTipsController.", tipsType);
            }
        }

        return tipsController;
    }
    #endregion

    #region buyGoldTips
    public void ShowBugGoldTips(Protocols.RewardType rewardType)
    {
        if (buyGoldTips == null)
        {
            GameObject prefab = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, this.buyGoldTipsName);
            if (prefab != null)
            {
                this.buyGoldTips = prefab.GetComponent<BuyGoldTips>();
                if (this.buyGoldTips != null)
                {
                    // Init runs once, right after loading and before the first Show.
                    this.buyGoldTips.Init();
                }
            }
        }

        if (this.buyGoldTips != null)
        {
            this.buyGoldTips.Show(rewardType);
        }
        else
        {
            // Logged on every call for as long as loading keeps failing.
            Logger.LogWarning("BuyGoldTips has not be load success!");
        }
    }

    #endregion

    public string TopmostTipsTemplate = "TopmostTips";
    private UITopmostTipsView topmostTips;

    /// <summary>
    /// Static entry point; it returns silently when no TipsManager exists.
    /// </summary>
    public static void ShowTopmostTips(TopmostTipsType tipsType, string tips, System.Action sureAction, System.Action cacelAction = null)
    {
        if (null == TipsManager.Instance) { return; }

        if (null == TipsManager.Instance.topmostTips)
        {
            GameObject template = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, TipsManager.Instance.TopmostTipsTemplate);
            if (null == template)
            {
                Logger.LogWarning("Can't load prefab '{0}'", TipsManager.Instance.TopmostTipsTemplate);
                return;
            }

            TipsManager.Instance.topmostTips = template.GetComponent<UITopmostTipsView>();
            if(null == TipsManager.Instance.topmostTips)
            {
                Logger.LogWarning("Can't find component<UITopmostTipsView> in prefab {0}.", TipsManager.Instance.TopmostTipsTemplate);
                // A template without the component is destroyed, and the check below then ends the
                // call.
                GameObject.Destroy(template);
            }
        }

        if(null == TipsManager.Instance.topmostTips) { return; }

        // TopmostTipsType values other than Alert and Confirm show nothing.
        switch (tipsType)
        {
            case TopmostTipsType.Alert:
                TipsManager.Instance.topmostTips.ShowAlert(tips, sureAction);
                break;
            case TopmostTipsType.Confirm:
                TipsManager.Instance.topmostTips.ShowConfirm(tips, sureAction, cacelAction);
                break;
        }
    }

    #region MyRegion    
    /// <summary>
    /// Not cached: the prefab is loaded on every call, and onHide is invoked at once on each
    /// failure path so the caller is not left waiting.
    /// </summary>
    public void ShowNoticeTips(Action onHide)
    {
        Logger.Log("ShowNoticeTips.");
        GameObject tipsTemplate = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, NoticeTemplate);
        if (null != tipsTemplate)
        {
            NoticeTipsController tipsCtrl = tipsTemplate.GetComponent<NoticeTipsController>();
            if (tipsCtrl == null)
            {
                Logger.LogWarning("Get SmallTipsController fialed !");
                GlobalFunc.InvokeCallback(onHide);
                return;
            }

            tipsCtrl.ShowNotice(onHide);
        }
        else
        {
            Logger.LogWarning(string.Format("Can't load [{0}] to GameObject.", NoticeTemplate));
            GlobalFunc.InvokeCallback(onHide);
        }
    }
    #endregion 

    /// <summary>
    /// Destroys every stacked tip and resets the index, so the next ShowTips loads a new tip at the
    /// base depth.
    /// </summary>
    public void HideAllTips()
    {
        foreach (var tips in m_AllTips)
        {
            if (tips != null)
            {
                GameObject.Destroy(tips.gameObject);
            }
        }
        m_AllTips.Clear();
        m_CurIndex = 0;
    }

    /// <summary>
    /// Only steps the index back and stops at 0; it touches no tip object, and the freed slot's
    /// controller is reused by the next ShowTips.
    /// </summary>
    public void HideOneTips()
    {
        if (m_CurIndex > 0)
        {
            --m_CurIndex;
        }
    }

    void OnDestroy()
    {
        // Clearing the static makes ShowTopmostTips return early once this manager is gone.
        Instance = null;
    }
}
