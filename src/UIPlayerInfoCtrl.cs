/*
 * Shows the player's name, level, VIP grade and experience bar as a single shared panel.
 * ShowPlayerInfo loads the prefab when no instance exists, Awake registers the loaded panel as
 * Instance, and the panel is then reparented under the given anchor. After that it refreshes
 * through UpdateView and attribute-change events, and OnDestroy clears Instance and unloads the
 * cached assets.
 */
using UnityEngine;
using Protocols;

/// <summary>
/// 玩家属性显示控制器，上阵之月的控制
/// </summary>
public class UIPlayerInfoCtrl : UISamplePlayerInfoCtrl
{

    public const string PrefabName = "PanelPlayerInfo";
    /// <summary>
    /// 单例引用
    /// </summary>
    public static UIPlayerInfoCtrl Instance;

    /// <summary>
    /// 玩家名称
    /// </summary>
    [SerializeField]
    private UILabel playerName;
    /// <summary>
    /// 玩家等级
    /// </summary>
    [SerializeField]
    private UILabel level;

    [SerializeField]
    private UISprite levelProgress;

    [SerializeField]
    private UISpriteNumber vipLevel;

    /// <summary>
    /// vip图表
    /// </summary>
    [SerializeField]
    private GameObject anchor;

    /// <summary>
    /// 经验条进度条起始值
    /// </summary>
    [SerializeField]
    private float startLevelProgress = 0.38f;

    
    public static void ShowPlayerInfo(Transform parent)
    {
        if (null == parent)
        {
            Logger.LogWarning("parent can't be null.");
            return;
        }

        // Instance is only set in Awake, so it is checked again after the load before the prefab
        // name is recorded.
        if (null == Instance)
        {
            ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, PrefabName);
            if (null != Instance)
            {
                Instance.assetCache.Cache(AssetManage.AssetType.Prefab, PrefabName);
            }
        }
        if (null != Instance)
        {
            Transform trans = Instance.transform;
            // An existing panel is moved to the new parent, so the single panel follows whichever
            // caller passed the last anchor.
            trans.parent = parent;
            GlobalFunc.ResetTransform(trans);
            Instance.Show(true);
        }
    }

    /// <summary>
    /// 设置名字
    /// </summary>
    /// <param name="playerName"></param>
    protected void SetPlayerName(string playerName)
    {
        // Empty names, and names containing both "[<" and ">]", are shown as "???".
        if (string.IsNullOrEmpty(playerName) || (playerName.Contains("[<") && playerName.Contains(">]")))
        {
            playerName = "???";
        }
        this.playerName.SetText(playerName);
    }

    /// <summary>
    /// 设置可切换属性
    /// </summary>
    protected override void UpdateView()
    {
        base.UpdateView();

        SetPlayerName(mainActorAttr.Name);
        level.text = mainActorAttr.Level.ToString();
        // The VIP grade is read from GameMainController's main actor rather than from
        // mainActorAttr.
        int vipGrade = GameMainController.Instance.MainActorAttr.VIPGrade;
        vipLevel.ShowNumber(vipGrade.ToString());
        _UpdateExpValue();
    }

    /// <summary>
    /// 监听角色属性改变，刷新显示
    /// </summary>
    /// <param name="ev"></param>
    protected override void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate ev)
    {
        // Returns early when the CheckField guard fails for the event or mainActorAttr.
        if (!GlobalFunc.CheckField("UIPlayerInfoCtrl.HandleEventPlayerAttrUpdate", ev, mainActorAttr))
            return;
		base.HandleEventPlayerAttrUpdate(ev);

        // Level, Name and Experience each refresh only their own widget.
        if (ev.AttrKey == "Level")
            {
            	level.text = mainActorAttr.Level.ToString();
            }
        else if (ev.AttrKey == "Name")
        {
            SetPlayerName(mainActorAttr.Name);
        }
        else if (ev.AttrKey == "Experience")
        {
            _UpdateExpValue();
        }

        // A VIPGrade change runs the full UpdateView, which also redraws the name, level and
        // experience bar.
        if (ev.AttrKey == "VIPGrade")
        {
            UpdateView();
        }
    }

    public void OnClickPlayerInfo()
    {
    }



    /// <summary>
    /// Vip按钮
    /// </summary>
    public void OnVipClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);

        int activityId = SingletonVirtualDataBase<ActivityLocalDB>.Instance.GetFirstTypeActivityId(ActivityType.VipGiftBag);
        // A result of -1 means no VipGiftBag activity was found, so the click only plays the
        // sound.
        if (activityId != -1)
        {
            Messenger<MsgActivity>.Broadcast(MsgActivity.ShowTargetActivity, ShowActivityType.Button, activityId);
        }
    }

    /// <summary>
    /// 点击用户资料
    /// </summary>
    public void OnClickUserInfoPanel()
    {
        NetworkLogic.SendProto(new GetSelfBoardInfoReq(), true);
    }

    /// <summary>
    /// 更新经验显示
    /// </summary>
    private void _UpdateExpValue()
    {
        // Progress within the level is experience above the level's UpLevelTotalExp divided by its
        // UpLevelExp. That ratio is mapped onto the part of the bar from startLevelProgress to 1;
        // with the default 0.38 and half the level done, the fill is 0.38 + 0.62 × 0.5 = 0.69.
        float needExp = mainActorAttr.Experience - UpgradeExpDB.Instance.getUpGradeExp(mainActorAttr.Level).UpLevelTotalExp;
        float upLevelExp = UpgradeExpDB.Instance.getUpGradeExp(mainActorAttr.Level).UpLevelExp;
        levelProgress.fillAmount = (startLevelProgress + (1 - startLevelProgress) * (needExp / upLevelExp));
    }

    void Awake()
    {
        // ShowPlayerInfo depends on this assignment to find the panel right after loading the
        // prefab.
        Instance = this;

        LoadEffects();
    }

    void OnDestroy()
    {
        Instance = null;
        assetCache.UnloadAll();
    }
}
