/*
 * Runs a debug overlay that builds NGUI buttons from a template, shows two text panels, and sends
 * text GM commands to the server. Buttons come from two name-to-callback registries: a general
 * menu and a GM menu. General menu buttons registered before the first SwitchState are only
 * stored, and InitMenu builds them in one pass on that first call; later registrations build their
 * button at once. GM buttons are built as soon as they are registered. The scroll and fixed text
 * panels are alternatives: showing one hides the other, and showing or hiding either clears its
 * list. Each GM handler wraps a command string in a GmCommandReq and passes it to
 * NetworkLogic.SendProto.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugUtilsController : MonoBehaviour
{
    #region UI 结点
    /// <summary>
    /// Prefab cloned for every button; InitMenu looks for its UILabel on the root object,
    /// AddMenuBtn searches its children.
    /// </summary>
    [SerializeField]
    GameObject m_TemplateBtn;
    [SerializeField]
    UIGrid m_BtnGrid;
    [SerializeField]
    UIGrid m_GMBtnGrid;
    [SerializeField]
    GameObject m_ScrollView;
    [SerializeField]
    UITextList m_ScrollTextList;
    [SerializeField]
    GameObject m_FixedView;
    [SerializeField]
    UITextList m_FixedTextList;
    [SerializeField]
    GameObject m_Block;
    [SerializeField]
    GameObject m_GMMenu;
    public GameObject input; 
    
    #endregion

    #region 成员属性
    /// <summary>
    /// General menu callbacks keyed by button label; SwitchState builds the first set of buttons by
    /// walking this dictionary.
    /// </summary>
    Dictionary<string, UIEventListener.VoidDelegate> m_EventsDic = new Dictionary<string, UIEventListener.VoidDelegate>();
    /// <summary>
    /// GM callbacks keyed by button label; only used to reject names already registered, since each
    /// GM button is built at registration.
    /// </summary>
    Dictionary<string, UIEventListener.VoidDelegate> m_GMEventsDic = new Dictionary<string, UIEventListener.VoidDelegate>();

    /// <summary>
    /// False until the first SwitchState call; decides whether AddButtonEvent only stores a
    /// callback or also builds its button.
    /// </summary>
    bool m_IsMenuShowed = false;
    #endregion

    #region 公共方法
    /// <summary>
    /// 添加菜单按钮事件
    /// </summary>
    /// <param name="btnName"></param>
    /// <param name="btnEvent"></param>
    public void AddButtonEvent(string btnName, UIEventListener.VoidDelegate btnEvent)
    {
        // A name already present is ignored entirely, so the first delegate registered under a
        // label is kept.
        if (!m_EventsDic.ContainsKey(btnName))
        {
            m_EventsDic.Add(btnName, btnEvent);

            // Before the menu has been built, the entry is only stored and InitMenu creates its
            // button later; building it here as well would produce the button twice.
            if (m_IsMenuShowed)
            {
                AddMenuBtn(btnName, btnEvent, m_BtnGrid);
            }
        }
    }

    public void AddGMButtonEvent(string btnName, UIEventListener.VoidDelegate btnEvent)
    {
        // The duplicate-name check makes repeated ShowGMOrder calls add nothing, because every
        // label is already a key after the first call.
        if (!m_GMEventsDic.ContainsKey(btnName))
        {
            m_GMEventsDic.Add(btnName, btnEvent);
            AddMenuBtn(btnName, btnEvent, m_GMBtnGrid);
        }
    }
    /// <summary>
    /// 显示滚动文本框
    /// </summary>
    public void ShowScrollView()
    {
        // The list is cleared before the panel becomes visible, so each show starts empty; the
        // fixed panel is hidden so only one panel shows.
        m_ScrollTextList.Clear();

        m_FixedView.SetActive(false);
        m_ScrollView.SetActive(true);
    }

    /// <summary>
    /// 隐藏滚动文本框
    /// </summary>
    public void HideScrollView()
    {
        m_ScrollView.SetActive(false);

        // Hiding also discards the collected lines, so text does not survive a hide and show
        // cycle.
        m_ScrollTextList.Clear();
    }

    /// <summary>
    /// 显示固定文本框
    /// </summary>
    public void ShowFixedView()
    {
        m_FixedTextList.Clear();

        m_ScrollView.SetActive(false);
        m_FixedView.SetActive(true);
    }

    /// <summary>
    /// 隐藏固定文本框
    /// </summary>
    public void HideFixedView()
    {
        m_FixedView.SetActive(false);
        m_FixedTextList.Clear();
    }

    /// <summary>
    /// Activates the GM menu and registers the full fixed set of commands; only the first call
    /// creates buttons, later calls just reactivate the menu.
    /// </summary>
    public void ShowGMOrder()
    {
        m_GMMenu.gameObject.SetActive(true);
        AddGMButtonEvent("增加金币", OnAddGold);
        AddGMButtonEvent("减少金币", OnSubGold);
        AddGMButtonEvent("增加钻石", OnAddDiamond);
        AddGMButtonEvent("减少钻石", OnSubDiamond);
        AddGMButtonEvent("增加体力", OnAddStamina);
        AddGMButtonEvent("减少体力100", OnReduceStamina);
        AddGMButtonEvent("增加经验", OnAddExp);
        AddGMButtonEvent("增加代币", OnAddPKPoint);
        AddGMButtonEvent("增加好感度", OnAddFavorDegree);
        AddGMButtonEvent("增加PK次数", OnAddPKCount);
        AddGMButtonEvent("增加过关次数", OnAddEnterLevelCount);
        AddGMButtonEvent("增加VIP经验", OnAddVipExp);
        AddGMButtonEvent("增加公会币", OnAddGuildPoint);
        AddGMButtonEvent("增加公会石料", OnAddGuildStone);
        AddGMButtonEvent("增加公会关卡历练分数", OnAddGuildLevelScore);

        AddGMButtonEvent("解锁所有商品", OnUnlockAllGoods);
        AddGMButtonEvent("获得所有物品", OnGetAllItem);
        AddGMButtonEvent("解锁所有系统", OnAddUnlockSystem);
        AddGMButtonEvent("跳过所有剧情", OnSkipAllScenario);
        AddGMButtonEvent("通过所有关卡", OnPassAllLevel);
        AddGMButtonEvent("解锁所有主线关卡", OnUnlockAllMainLevel);
        AddGMButtonEvent("解锁所有关卡", OnUnlockAllLevel);
    }
    /// <summary>
    /// 切换显示状态
    /// </summary>
    public void SwitchState()
    {
        // The first call builds every stored menu button and sets the flag first, so
        // AddButtonEvent builds later entries directly instead of leaving them for InitMenu.
        if (!m_IsMenuShowed)
        {
            m_IsMenuShowed = true;
            InitMenu(m_BtnGrid, m_EventsDic);
        }

        // Toggles this object's own active state; on the first call InitMenu runs whether the
        // overlay was visible or hidden.
        gameObject.SetActive(!gameObject.activeSelf);
    }
    /// <summary>
    /// 隐藏调试工具的所有东西
    /// </summary>
    public void HideDebugUtils()
    {
        // Clears and hides both text panels before deactivating the whole overlay.
        HideFixedView();
        HideScrollView();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 添加文本框
    /// </summary>
    /// <param name="info"></param>
    public void AddScrollInfo(string info)
    {
        // Scroll entries get a trailing newline added, while fixed entries at AddFixedInfo are
        // added as passed.
        m_ScrollTextList.Add(info + "\n");

    }

    /// <summary>
    /// 添加文本框
    /// </summary>
    /// <param name="infos"></param>
    public void AddScrollInfos(List<string> infos)
    {
        // Each string is appended in list order with the same newline suffix as AddScrollInfo; an
        // empty list adds nothing.
        foreach (string item in infos)
        {
            m_ScrollTextList.Add(item + "\n");
        }
    }

    public void AddFixedInfo(string info)
    {
        m_FixedTextList.Add(info);
    }

    public void AddFixedInfos(List<string> infos)
    {
        foreach (string item in infos)
        {
            m_FixedTextList.Add(item);
        }
    }

    /// <summary>
    /// 隐藏菜单栏
    /// </summary>
    public void HideMenu()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// 添加菜单按钮
    /// </summary>
    private void InitMenu(UIGrid grid, Dictionary<string, UIEventListener.VoidDelegate> EventsDic)
    {
        GameObject btnGo = null;
        UILabel btnLabel = null;
        UIEventListener btnListener = null;
        List<Transform> childList = grid.GetChildList();
        if (childList != null && childList.Count > 0)
        {
            childList.Clear();
        }
        grid.Reposition();

        // Buttons are created in the dictionary's enumeration order.
        foreach (KeyValuePair<string, UIEventListener.VoidDelegate> item in EventsDic)
        {
            // 实例化
            btnGo = Instantiate(m_TemplateBtn) as GameObject;
            // The `as GameObject` cast yields null when the clone is not a GameObject; that entry
            // is logged and skipped and the loop continues.
            if (btnGo != null)
            {
                btnLabel = btnGo.GetComponent<UILabel>();
                if (btnLabel != null)
                {
                    btnLabel.text = item.Key;
                }

                // NGUI's UIEventListener.Get returns the listener on the button, adding one if
                // needed; the subscribed delegate receives the clicked GameObject.
                btnListener = UIEventListener.Get(btnGo) as UIEventListener;
                btnListener.onClick += item.Value;

                grid.AddChild(btnGo.transform);
                // Scale is reset to one after parenting under the grid, and the button is
                // activated last.
                btnGo.transform.localScale = Vector3.one;
                btnGo.SetActive(true);
            }
            else
            {
                Logger.LogError(m_TemplateBtn + "预设不能实例化为GameObject");
            }
        }
    }
    #endregion
    #region GM按钮方法
    /// <summary>
    /// Sends the text of the UILabel on the passed object verbatim as a GM command and logs it; no
    /// parsing or validation happens here.
    /// </summary>
    public void OnGMCodeEnter(GameObject go)
    {
        string gmCode = go.GetComponent<UILabel>().text;
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = gmCode;
        NetworkLogic.SendProto(req, false);
        Logger.Log("[GM] Send GM Command " + gmCode);
    }
    /// <summary>
    /// 添加一个菜单按钮
    /// </summary>
    /// <param name="btnName">按钮名称</param>
    /// <param name="btnEvent"></param>
    /// <param name="grid">添加按钮的UIGrid</param>
    private void AddMenuBtn(string btnName, UIEventListener.VoidDelegate btnEvent, UIGrid grid)
    {
        // 实例化
        GameObject btnGo = Instantiate(m_TemplateBtn) as GameObject;
        if (btnGo != null)
        {
            // Parented to the grid first; the label is then found anywhere under the clone rather
            // than only on its root.
            grid.AddChild(btnGo.transform);
            UIEventListener btnListener = UIEventListener.Get(btnGo) as UIEventListener;
            btnListener.onClick += btnEvent;

            UILabel btnLabel = btnGo.GetComponentInChildren<UILabel>();
            if (btnLabel != null)
            {
                btnLabel.text = btnName;
            }

            btnGo.transform.localScale = Vector3.one;
            btnGo.SetActive(true);
        }
        else
        {
            Logger.LogError("m_TemplateBtn预设不能被实例化为GameObject");
        }
    }
    #endregion
    #region 指令菜单按钮方法
    void Awake()
    {
        // Hands this overlay's GameObject to SpecialObjManager.DontDestroyOnLoad.
        SpecialObjManager.DontDestroyOnLoad(gameObject, true);
    }
    /// <summary>
    /// Every handler ignores the clicked object and sends a fixed command string made of a command
    /// name, a space and one integer argument.
    /// </summary>
    public void OnAddGold(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddGold 50000";
        NetworkLogic.SendProto(req, false);
    }
    public void OnSubGold(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        // Decreases reuse the increase command with a negated amount, e.g. "AddGold -50000"
        // against "AddGold 50000".
        req.cmd = "AddGold -50000";
        NetworkLogic.SendProto(req, false);
    }

    public void OnSubDiamond(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddDiamond -5000";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddDiamond(GameObject go)
	{
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddDiamond 5000";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddStamina(GameObject go)
	{
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddStamina 100";
        NetworkLogic.SendProto(req, false);
    }
    public void OnReduceStamina(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddStamina -100";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddExp(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddExp 1000";
        NetworkLogic.SendProto(req, false);
    }

    public void OnUnlockAllMainLevel(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        // This and OnUnlockAllLevel send the same command and differ only in the argument, -1 here
        // and -2 there.
        req.cmd = "UnlockLevel -1";
        NetworkLogic.SendProto(req, false);
    }
    public void OnUnlockAllLevel(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "UnlockLevel -2";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddPKPoint(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddPKPoint 1000";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddFavorDegree(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        // Several commands (this one, SkipScenario, UnlockGoods, PassLevel, GetAllItem,
        // AddEnterLevelCount, UnlockSystem) send 0 as their argument.
        req.cmd = "AddFavorDegree 0";
        NetworkLogic.SendProto(req, false);
    }
    public void OnSkipAllScenario(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "SkipScenario 0";
        NetworkLogic.SendProto(req, false);
    }
    public void OnUnlockAllGoods(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "UnlockGoods 0";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddPKCount(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddPKCount 100";
        NetworkLogic.SendProto(req, false);
    }
    public void OnPassAllLevel(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "PassLevel 0";
        NetworkLogic.SendProto(req, false);
    }
    public void OnGetAllItem(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "GetAllItem 0";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddEnterLevelCount(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddEnterLevelCount 0";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddVipExp(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddVipExp 100";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddGuildPoint(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddGuildPoint 100";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddGuildStone(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddGuildStone 10000";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddGuildLevelScore(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "AddGuildLevelScore 500000";
        NetworkLogic.SendProto(req, false);
    }
    public void OnAddUnlockSystem(GameObject go)
    {
        Protocols.GmCommandReq req = new Protocols.GmCommandReq();
        req.cmd = "UnlockSystem 0";
        NetworkLogic.SendProto(req, false);
    }
    #endregion
}
