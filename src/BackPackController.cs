/*
 * Drives the player info screen: a left panel with name, level, experience and chapter progress,
 * and a right panel that toggles between a skill page and an item page whose list is filtered by
 * type buttons. InitSync fills the labels and builds the first page. OnTitleBtnClick flips
 * ifInGoodsItem and rebuilds through refurshBackpackPage, which for the item page goes through
 * OnFilterClick, GetFilterItem and RefreshItemGrid. List rows are pooled UI objects parented under
 * m_ItemGrid and reused by index. Renaming runs through the BagTipsShow dialog: local validation,
 * a ChangeNameReq, then OnReceivePlayerNameRSP, which relies on m_CurrentName being saved before
 * the request is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Protocols;
using ProtoBuf;
using RoleCreation;
using Otome;

/// <summary>
/// 背包界面控制器
/// </summary>
public class BackPackController : UiLogicBase
{
    /// <summary>
    /// Each entry is matched as a substring, so ifCanChangeName rejects a name with a space or a
    /// backslash anywhere in it.
    /// </summary>
    public static string[] IllegalCharString = new string[] { " ", "\\" };//名字的非法字符集合

    protected override GameScene CurLogicScene { get { return GameScene.PlayerInfo; } }

    #region 面板数据

    [SerializeField]
    private UILabel m_PlayerName;//角色名字
    [SerializeField]
    private UILabel m_Playerlevel;//角色等级
    [SerializeField]
    private UISlider m_ProgersSlider;//经验进度条
    [SerializeField]
    private UILabel m_ProgresLabel;//经验（123/123）
    [SerializeField]
    private UILabel m_SlevelCount;//人物技能数量
    [SerializeField]
    private UILabel m_ChapterCountlab;//章节进度
    [SerializeField]
    private UIButton m_SwitchBtn;//切换按钮
    [SerializeField]
    private UISprite m_SwitchBtnBg;//切换按钮背景

    [SerializeField]
    private Transform m_SwitchTrans;//切换按钮图标

    [SerializeField]
    private UIScrollView m_RightScrollview;//右侧滚动条

    [SerializeField]
    private GameObject m_Skillprefab;
    [SerializeField]
    private GameObject m_BackPackItemprefab;

    [SerializeField]
    private UIScrollView m_ItemScrollview;//道具页右侧滑动容器
    [SerializeField]
    private UIScrollBar m_ItemScrollbar;//三页卡容器的选择框

    [SerializeField]
    private Transform m_FilterSelectedTrans;//右侧选中的按钮对象
    [SerializeField]
    private UIGrid m_RightGrid;
    [SerializeField]
    private UIGrid m_ItemGrid;

    [SerializeField]
    private GameObject m_ItemItems;//道具界面
    [SerializeField]
    private GameObject m_Gemstones;//钻石界面

    //记录当前选中的是哪个按钮
    private ItemShowType m_CurShowType = ItemShowType.None;

    //记录已经产生的技能UI
    private List<MonoBehaviour> m_skilllist = new List<MonoBehaviour>();
    //记录已经产生的道具UI
    private List<MonoBehaviour> m_BackPackItemList = new List<MonoBehaviour>();

    //单列设置一行高度
    private int OnecloumHeight = 148;
    //两列设置一行高度
    private int TwocloumeHeight = 155;

    //修改tips
    private TweenControlTips m_tweenControl;

    /// <summary>
    /// Holds the name sent in the last ChangeNameReq. The success handler copies it into the label
    /// and GameMainController.RoleName, so it must be set before sending.
    /// </summary>
    private string m_CurrentName;//用于判断输入的名字
    /// <summary>
    /// Also decides the column count in ChangeUiGridCol and which panel ActivateGameobjects shows.
    /// </summary>
    private bool ifInGoodsItem = false; //true 为道具 false 为技能   
    public UI_BagTipsControl BagTipsShow;
    #endregion

    #region 刷新界面方法

    /// <summary>
    /// 初始化page页面数据
    /// </summary>
    private void refurshBackpackPage()
    {
        List<MonoBehaviour> mInstantiatedlist = null;

        // Shows either the item panel or the diamond panel to match ifInGoodsItem before the page
        // contents are rebuilt.
        ActivateGameobjects();

        if (!ifInGoodsItem)
        {
            m_SwitchBtnBg.spriteName = "icon-beibao";//切换到道具页 并修改按钮的文字

            RefurshSkill();
        }
        else
        {
            // The item page opens on the filter button child named after ItemShowType.Gift, and
            // OnFilterClick parses that name back into the enum.
            m_SwitchBtnBg.spriteName = "icon-jineng";//切换技能页 显示技能

            //初始化道具页
            OnFilterClick(m_ItemItems.transform.FindChild("" + ItemShowType.Gift).gameObject);
        }

        // Picks the pool of the page that is not shown and hides its rows: skill rows on the item
        // page, item rows on the skill page. Both pools live under the same grid.
        mInstantiatedlist = ifInGoodsItem ? m_skilllist : m_BackPackItemList;

        for (int i = 0; i < mInstantiatedlist.Count; i++)
        {
            mInstantiatedlist[i].gameObject.SetActive(false);
        }
       
        // Runs last so the grid is laid out with the new column count after rows were shown and
        // hidden.
        ChangeUiGridCol();
    }

    /// <summary>
    /// 技能生产
    /// </summary>
    private void RefurshSkill()
    {
    }

    //根据页面令外一列实现是多一行
    private void ChangeUiGridCol()
    {
        // Example: the item page gets maxPerLine 2 and cellHeight 155, and the skill page gets 1
        // and 148.
        int mMaxPerLine = ifInGoodsItem ? 2 : 1; //道具显示两列
        m_ItemGrid.maxPerLine = mMaxPerLine;

        m_ItemGrid.cellHeight = mMaxPerLine == 1 ? OnecloumHeight : TwocloumeHeight; //根据列数设置高度

        // Reposition lays out the active children with the new settings. The panel constraint and
        // the scroll view reset then bring the list back to its top.
        m_ItemGrid.Reposition();
        m_ItemGrid.ConstrainWithinPanel();
        m_RightScrollview.ResetPosition();
        
    }

    /// <summary>
    /// 刷新返利列表
    /// </summary>
    private void refurshDiamondList()
    {
    }
    #endregion
    #region   切换按钮
    /// <summary>
    /// 切换按钮点击回调
    /// </summary>
    public void OnTitleBtnClick()
    {
        // Clearing the remembered filter makes the next OnFilterClick treat Gift as a new choice
        // instead of returning early on an unchanged type.
        m_CurShowType = ItemShowType.None; //清空本次道具页ID

        ifInGoodsItem = !ifInGoodsItem; //切换页卡

        refurshBackpackPage();

        // Set after the rebuild, which may already have reset it, so a new page always starts from
        // the top.
        m_ItemScrollbar.value = 0; //新page从头部开始
    }
    #endregion

    #region 左侧
    /// <summary>
    /// 更换姓名按钮点击
    /// </summary>

    public void OnChangePlayerNameBtnClick()
    {
        int  mRemainderCount = GameMainController.Instance.MainActorAttr.ChangeNameCount;
        // The second argument is true when ChangeNameCount is zero. confirmChangePlayerName runs
        // on confirm and HideTweenControl on close.
        BagTipsShow.initChangeNamePart(GameConstDB.Instance.GetConstByKey("changenemeTitle"), mRemainderCount == 0, confirmChangePlayerName, HideTweenControl);
        // Keeps the tween handle in m_tweenControl so HideTweenControl can close this dialog
        // later.
        ShowTweenControl(BagTipsShow.gameObject);
    }
    /// <summary>
    /// 随机名字点击
    /// </summary>
    public void OnRandomChangePlayerNameClick()
    {
        RandomNameReq req = new RandomNameReq();
        // The reply arrives in OnChangeNameRsp, which writes the returned name into the dialog's
        // input field.
        NetworkLogic.SendProto(req, false);
    }
    #endregion
    #region 退出
    /// <summary>
    /// 退出按钮点击事件
    /// </summary>
    public void OnBackClick()
    {
        SceneManager.Instance.ShowScene(GameScene.Hall);
    }
    #endregion

    #region   右侧道具界面
    public void OnFilterClick(GameObject go)
    {
        if (go != null)
        {
            // The highlight moves even when the type is unchanged and no refresh follows.
            ChangeFilterState(go.transform);

            ItemShowType mTargetType = ItemShowType.None;
            // A button whose name is not an ItemShowType member maps to None.
            if (Enum.IsDefined(typeof(ItemShowType), go.name))
            {
                mTargetType = (ItemShowType)Enum.Parse(typeof(ItemShowType), go.name);
            }
            // Clicking the filter that is already selected does not rebuild the list.
            if (m_CurShowType == mTargetType)
            {
                return;
            }
            m_CurShowType = mTargetType;


            // Item rows use m_BackPackItemList as their pool and, by default, reset the scrollbar.
            RefreshItemGrid(GetFilterItem(mTargetType), m_BackPackItemList, m_BackPackItemprefab);
        }
        else
        {
            Logger.LogError("Method OnFilterClick's parameter is null.");
        }
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    /// <param name="mDatalist"></param>
    /// <param name="mTemporyList"></param>
    /// <param name="mInstantiatePrefab"></param>
    private void RefreshItemGrid(IList mDatalist, List<MonoBehaviour> mTemporyList, GameObject mInstantiatePrefab, bool ifresetPosition = true)
    {
        // Every pooled row is hidden first and only rows for current data are reactivated below.
        // Surplus rows from a longer previous list stay hidden.
        for (int i = 0; i < mTemporyList.Count; i++)
        {
            mTemporyList[i].gameObject.SetActive(false);
        }
        if (mDatalist != null)
        {
            //技能和道具做判断处理 刷新显示UI
            bool ifSkillorBackpack = false;
            for (int i = 0, iCount = mDatalist.Count; i < iCount; i++)
            {
                // Each element is tried as SkillItemdata first and otherwise as ItemData. The flag
                // chooses both the component taken from a fresh prefab and the init call below.
                iData mData = mDatalist[i] as SkillItemdata;
                ifSkillorBackpack = mData == null ? false : true;
                if (mData == null)
                {
                    mData = mDatalist[i] as ItemData;
                }
                MonoBehaviour mscript = null;
                // Rows are reused by position: element i gets pooled row i when one exists,
                // otherwise a new prefab instance is created and appended, so the pool only grows.
                // Example: a pool of 4 with 6 data items reuses 4 rows and creates 2.
                if (mTemporyList.Count > i)
                {
                    mscript = mTemporyList[i];
                }
                else
                {
                    //技能和道具做判断
                    if (ifSkillorBackpack)
                    {
                        mscript = (Instantiate(mInstantiatePrefab) as GameObject).GetComponent<UI_itemskill>();
                    }
                    else
                    {
                        mscript = (Instantiate(mInstantiatePrefab) as GameObject).GetComponent<UI_BackpackItem>();
                    }

                    if (mscript != null)
                    {
                        mTemporyList.Add(mscript);
                        // New rows go under m_ItemGrid with a reset transform so the grid's layout
                        // decides where they sit.
                        mscript.transform.parent = m_ItemGrid.transform;
                        GlobalFunc.ResetTransform(mscript.transform);
                    }
                }
                //技能和道具做判断处理 刷新UI
                if (ifSkillorBackpack)
                {
                    UI_itemskill mUI_itemskill = mscript as UI_itemskill;
                    mUI_itemskill.InitItemInfo(mData as SkillItemdata, this);
                }
                else
                {
                    UI_BackpackItem mUI_BackpackItem = mscript as UI_BackpackItem;
                    mUI_BackpackItem.InitItemInfo(mData as ItemData, this);
                }
                mscript.gameObject.SetActive(true);
            }
            // Passing false keeps the current scroll position.
            if (ifresetPosition)
            {
                m_ItemScrollbar.value = 0;
            }
        }
        else
        {
            // Rows were already hidden above, so a null list leaves the grid empty.
            Logger.LogError("Method RefreshItemGrid's parameter is null.");
        }
    }

    /// <summary>
    /// 改变选择光的位置
    /// </summary>
    /// <param name="selected">选中的按钮</param>
    private void ChangeFilterState(Transform selected)
    {
        if (selected != null)
        {
            // Skips the reparent when the highlight already sits under this button.
            if (m_FilterSelectedTrans.parent == selected)
            {
                return;
            }
            else
            {
                // Reparenting and resetting the local transform places the highlight on the chosen
                // button.
                m_FilterSelectedTrans.parent = selected;
                m_FilterSelectedTrans.ResetTransform();
                m_FilterSelectedTrans.gameObject.SetActive(true);
            }
        }
        else
        {
            Logger.LogError("method ChangeFilterState's parameter is null.");
        }
    }

    /// <summary>
    /// 根据item类型获取item列表
    /// </summary>
    /// <param name="type">类型枚举</param>
    /// <returns></returns>
    private List<ItemData> GetFilterItem(ItemShowType type)
    {
        List<ItemData> mDatalist = null;
        // Data is requested only when GlobalNetworkDB.Instance exists. Otherwise null is returned,
        // and RefreshItemGrid logs it and shows an empty grid.
        if (GlobalNetworkDB.Instance != null)
        {
            mDatalist = GameMainController.Instance.GetPackageNetData.GetBagItemsByShowType(type);//新界面
        }
        else
        {
            Logger.LogError("GlobalNetworkDB.Instance is null.");
        }

        // Only types whose enum value is 61 through 65 inclusive are re-sorted with
        // SortSpecialItem. Other types keep the order GetBagItemsByShowType returned.
        if (mDatalist != null && (int)type >= 61 && (int)type < 66)
        {
            //format the datalist if got item data according to giftev filter
            mDatalist.Sort(new Comparison<ItemData>(SortSpecialItem));
        }
        return mDatalist;
    }

    /// <summary>
    /// 根据ItemData的数据进行
    /// 客户端自定义的排序规则，
    /// “新获得”Tag的道具展示在列表的最
    /// 前端，其余按等级和id排序。
    /// </summary> 
    /// <param name="x"></param>
    /// <param name="y"></param>
    private int SortSpecialItem(ItemData x, ItemData y)
    {
        // A negative result puts x first. Items flagged new come before the rest; within the same
        // flag, higher level comes first, then higher id. Example: x at level 3 and y at level 5
        // give 2, so y sorts ahead of x.
        int mResult = y.level - x.level;
        if (GlobalFunc.IsNewItem(x.id) == GlobalFunc.IsNewItem(y.id))
        {
            if (x == null || y == null)
            {
                return -1;
            }
            if (mResult == 0)
            {
                mResult = y.id - x.id;
            }
        }
        else
        {
            // Exactly one of the two is new here, and that one goes first.
            return GlobalFunc.IsNewItem(x.id) ? -1 : 1;
        }
        return mResult;
    }
    #endregion
    #region network
    protected override void RegNetworkHandlers()
    {
        m_CanHideLoading = false;
        // Note the pairing: the rename reply goes to OnReceivePlayerNameRSP and the random-name
        // reply goes to OnChangeNameRsp.
        AddNetworkHandler(ProtoID.CMD_CHANGE_NAME_RSP, OnReceivePlayerNameRSP);
        AddNetworkHandler(ProtoID.CMD_RANDOM_NAME_RSP, OnChangeNameRsp);
        SendProto();
    }
    #endregion
    /// <summary>
    /// 发协议
    /// </summary>
    private void SendProto()
    {
    }
    public void SendUpgradePro(int skillid)
    {
    }
    /// <summary>
    /// 更换姓名参数
    /// </summary>
    private void confirmChangePlayerName()
    {

        ChangeNameReq info = new ChangeNameReq();
        string mInputName = BagTipsShow.inputName.value;

        // A failed validation has already hidden the dialog and queued a tip, so nothing is sent.
        if (!ifCanChangeName(mInputName))
        {
            return;
        }
        // Saved for OnReceivePlayerNameRSP, which takes the new name from here and not from the
        // reply.
        m_CurrentName = mInputName;
        info.name = mInputName;
        NetworkLogic.SendProto(info, true);
    }

    private void OnReceivePlayerNameRSP(Protocol pro)
    {
        ChangeNameRsp res = (ChangeNameRsp)pro.GetBody();
        string desmsg = null;
        // On success the label and GameMainController.RoleName take the stored name. The dialog is
        // then hidden and the success tip shown by the shared tail below.
        if (res.errorCode == Error.ErrorID.OK)
        {
            desmsg = GameConstDB.Instance.GetConstByKey("changeNamesuccess");
            string mNewName = m_CurrentName;
            m_PlayerName.text = mNewName;
            GameMainController.RoleName = mNewName;
            
        }
        else
        {
            // DiamondNotEnough gets its own text. Every other error is reported with the
            // repeated-name text, formatted into the failure template.
            string tmpstr = (res.errorCode == Error.ErrorID.DiamondNotEnough) ? GameConstDB.Instance.GetConstByKey("NotEnoughDiamond") : GameConstDB.Instance.GetConstByKey("InputRepeatName");
            desmsg = string.Format(GameConstDB.Instance.GetConstByKey("changeNamefailed"), tmpstr);
            // Once the dialog hides, the tip's confirm callback reopens the rename dialog so the
            // player can try again. The early return skips the success tip.
            TweenControlTips.HideTweenControl(BagTipsShow.gameObject, () =>
            {
                TipsManager.Instance.ShowTips(TipsType.Sure, desmsg, delegate()
                {
                    OnChangePlayerNameBtnClick();
                });
            });
            return;
        }

        TweenControlTips.HideTweenControl(BagTipsShow.gameObject, () =>
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, desmsg);
        });
    }

    /// <summary>
    /// 输入随机姓名返回
    /// </summary>
    /// <param name="proto"></param>
    private void OnChangeNameRsp(Protocol proto)
    {
        RandomNameRsp mrsp = proto.GetBody() as RandomNameRsp;
        // On any other error code the input field is left as it is.
        if (mrsp.errorCode == Error.ErrorID.OK)
        {
            BagTipsShow.inputName.value = mrsp.name;
        }
    }

    private void OnSkillListRSP(Protocol proto)
    {
        // Builds the screen first and then removes the loading overlay shown for the first data
        // request.
        InitSync();
        //请求网络接口已获取第一次初始化所需的数据, 调用Hide方法去除Loading界面
        LoadingManager.Instance.Hide(LoadingManager.Instance.CurLoadingType);
    }
    #region local method
    /// <summary>
    /// 判断能否修改当前名字
    /// </summary>
    /// <param name="inputname"></param>
    private bool ifCanChangeName(string inputname)
    {
        bool ifcanChnagen = true;
        string tipsmsg = null;
        // Null, empty, and the placeholder text from EnterPlayergame all count as no input.
        if (inputname == null || inputname == GameConstDB.Instance.GetConstByKey("EnterPlayergame") || inputname == "")
        {
            tipsmsg = GameConstDB.Instance.GetConstByKey("inputName");
            ifcanChnagen = false;
        }
        // The checks do not stop at the first failure. A later failing check overwrites the
        // message, so the illegal-character text wins when several checks fail.
        if (inputname == GameMainController.Instance.MainActorAttr.Name)
        {
            tipsmsg = GameConstDB.Instance.GetConstByKey("NameRepeat");
            ifcanChnagen = false;
        }
        string[] IllegalCharString = BackPackController.IllegalCharString;
        foreach (string illegalChar in IllegalCharString)
        {
            if (inputname != null && inputname.Contains(illegalChar))
            {
                tipsmsg = GameConstDB.Instance.GetConstByKey("illegalCharacter");
                ifcanChnagen = false;
                break;
            }
        }
        // On failure the dialog is hidden and a tip is shown whose confirm reopens it through
        // OnChangePlayerNameBtnClick.
        if (ifcanChnagen == false)
        {
            TweenControlTips.HideTweenControl(BagTipsShow.gameObject, () =>
            {
                TipsManager.Instance.ShowTips(TipsType.Sure, tipsmsg, OnChangePlayerNameBtnClick);
            });
        }
        return ifcanChnagen;
    }
    /// <summary>
    /// 查看道具详情
    /// </summary>
    public void ShowItemDetail(ItemData item)
    {
        DetailController.ShowItemDetail(item.id);
    }
    #endregion
    /// <summary>
    /// 同步数据
    /// </summary>
    void InitSync()
    {
        // The screen always opens on the skill page.
        ifInGoodsItem = false; //默认展现技能页卡
        GameMainController.Instance.SetCurrentScene(GameScene.PlayerInfo);
        Initlabel();
        ChangeUiGridCol();
        refurshDiamondList();
        refurshBackpackPage();       
    }
    /// <summary>
    /// 初始化label
    /// 当前关卡id 目前设置的id
    /// </summary>
    void Initlabel()
    {
        PlayerAttribute mPlayerattribute = GameMainController.Instance.MainActorAttr;
        //初始化关卡文字
        int mPassLevelId =mPlayerattribute.PassLevelId != 0 ? mPlayerattribute.PassLevelId : 100100;
        

        // A pass level id of 0 falls back to 100100. The id is read as six digits: digits 4 to 6
        // minus 100 give the part, and digits 1 to 3 minus 99 give the chapter. Example: 102105
        // gives part 5 and chapter 3, so the label reads 3-05, while 100100 reads 1-00. An id
        // shorter than six digits makes Substring throw.
        int mChapterPartId = int.Parse((mPassLevelId.ToString().Substring(3, 3))) - 100;
        // Parts below 10 get a leading zero.
        string mTmpId = mChapterPartId < 10 ? "0" + mChapterPartId : "" + mChapterPartId;
         
        m_ChapterCountlab.text = "" + (int.Parse(mPassLevelId.ToString().Substring(0,3)) - 99) + "-" + mTmpId;

        #region 等级 姓名 
        m_Playerlevel.text = "" + mPlayerattribute.Level;
        m_PlayerName.text = mPlayerattribute.Name;
        UpgradeData mupGradeInfo = UpgradeExpDB.Instance.getUpGradeExp(mPlayerattribute.Level);
        // Without an upgrade record, the level and name are shown but the experience label and
        // slider keep their previous values.
        if (mupGradeInfo == null)
        {
            Logger.LogError("can't find UpgradeData  id is " + mPlayerattribute.Level);
            return;
        }
        // Progress is the experience gained inside the current level. Example: Experience 350,
        // UpLevelTotalExp 300 and UpLevelExp 200 show 50/200 and a slider value of 0.25.
        float sliderprocess = mPlayerattribute.Experience - mupGradeInfo.UpLevelTotalExp;
        m_ProgresLabel.text = "" + sliderprocess + "/" + mupGradeInfo.UpLevelExp;
        m_ProgersSlider.value = (float)sliderprocess / mupGradeInfo.UpLevelExp;
        #endregion
    }
    void ActivateGameobjects()
    {
        // Exactly one of the two panels is active at a time.
        m_ItemItems.SetActive(ifInGoodsItem);
        m_Gemstones.SetActive(!ifInGoodsItem);//钻石界面
    }

    #region 界面修改遮罩
    /// <summary>
    /// UI修改 隐藏tips
    /// </summary>
    public void HideTweenControl()
    {
        // Only the last dialog opened through ShowTweenControl is hidden.
        if (m_tweenControl != null)
        {
            m_tweenControl.HideTweenControl();
        }
    }

    public void ShowTweenControl(GameObject showObj)
    {
        m_tweenControl = TweenControlTips.ShowTweenControl(showObj);
    }

    #endregion  
}
