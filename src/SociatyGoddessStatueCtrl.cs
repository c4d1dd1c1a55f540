/*
 * Runs the guild goddess statue page: gold or diamond donations with daily and free limits,
 * diamond prayers, stone donations and the statue's donation history. ShowGoddessView calls
 * InitLogic, which loads netDatas and baseDatas, fills the view, binds its button handlers to
 * methods here and registers the reply handlers. Each request saves what its reply needs in a
 * field: curWishType for donations and CurDonateStoneCount for stones. Each successful reply
 * updates counters in netDatas and refreshes the view. isUpdataHistory decides whether the history
 * is fetched again or shown from netDatas.BuidlingRecords.
 */
using Otome;
using Otome.SocialDatas;
using UnityEngine;

using Protocols;
using static Protocols.Error;

/// <summary>
/// 女神雕像功能
/// </summary>
public class SociatyGoddessStatueCtrl : NetworkBehaviour
{
    public UISociatyGoddessStatueView goddessStatueView;

    private SociatyNetDatas netDatas;
    private SociatyBaseDB baseDatas;

    private WishCostType curWishType; /// 祈愿参拜类型
    private int CurDonateStoneCount = 0;     /// 当前捐赠的石材数

    private bool isUpdataHistory = true; ///是否更新

    //请求参拜类型
    public enum WishCostType
    {
        /// <summary>
        /// These values are also used as SociatyDonateDB cost ids and as the type sent in
        /// GuildDonateReq.
        /// </summary>
        Gold = 1,     /// 清扫参拜
        Diamond,      /// 修缮参拜
    }

    /// <summary>
    /// 显示女神雕像页面
    /// </summary>
    public void ShowGoddessView()
    {
        InitLogic();
        goddessStatueView.gameObject.SetActive(true);
    }

    /// <summary>
    /// 页面数据初始化
    /// </summary>
    public void InitLogic()
    {
        // Data is loaded before handlers are bound and replies registered, so netDatas and
        // baseDatas are set before any click or reply uses them.
        InitPageDataInfo();

        InitAction();

        RegNetAction();
    }

    /// <summary>
    /// 初始化页面需要展示的数据信息
    /// </summary>
    private void InitPageDataInfo()
    {
        netDatas = NetDataMgr.GetNetData<SociatyNetDatas>();
        baseDatas = DatabaseMgr.GetGameDB<SociatyBaseDB>();

        //一次捐赠的金币数
        SociatyDonateData donateData1 = SingletonVirtualDataBase<SociatyDonateDB>.Instance.GetSociatyCostData(1);
        //一次捐赠的钻石数
        SociatyDonateData donateData2 = SingletonVirtualDataBase<SociatyDonateDB>.Instance.GetSociatyCostData(2);

        //初始化捐赠数据
        goddessStatueView.InitDonatePriceInfoData(donateData1, donateData2);
        //初始化参拜倒计时
        goddessStatueView.UpdateDruationTimeInfo(netDatas.WishEndTime);

        // Draws the page from netDatas.GoddessBuildingInfo; OnGuildBuildingListRsp reaches the
        // same method after a stone donation.
        UpdateBuildingInfo();

    }

    /// <summary>
    /// 初始化页面动作
    /// </summary>
    private void InitAction()
    {
        //返回
        goddessStatueView.BackHandler = ReturnGoddessView;
        //捐资参拜
        goddessStatueView.DoDonateHandler = DonateClick;
        //祈愿参拜
        goddessStatueView.PrayHandler = DoWishClick;
        //查看捐赠礼记录
        goddessStatueView.DonateStoneHistoryHandler = ShowHistoryRecordAction;
        //捐石按钮动作
        goddessStatueView.ShowDonateStoneHandler = ShowDonateStoneAction;
        // 注册捐石确认按钮动作
        goddessStatueView.RegDonateConfrimAction(DonateStoneAction);
    }

    /// <summary>
    /// 更新建筑信息
    /// </summary>
    private void UpdateBuildingInfo()
    {
        //右侧祈愿等信息
        goddessStatueView.UpdateMainPageLab(netDatas.GoddessBuildingInfo);
    }

    /// <summary>
    /// 关闭女神雕像页面，返回协会
    /// </summary>
    private void ReturnGoddessView()
    {
        goddessStatueView.gameObject.SetActive(false);
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitModule); //返回协会
    }

    /// <summary>
    /// 请求捐献
    /// </summary>
    /// <param name="wishType"></param>
    private void DonateClick(WishCostType wishType)
    {
        // The enum value selects the cost row, so Gold reads row 1 and Diamond reads row 2; if the
        // row is missing, nothing happens.
        SociatyDonateData donateData = SingletonVirtualDataBase<SociatyDonateDB>.Instance.GetSociatyCostData((int)wishType);
        if (donateData != null)
        {
            //检查是否达到清扫和修缮次数
            if (!CheckIsWishCleanTimesEnough(donateData))
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("TodayTimesIsNone"));
                return;
            }

            RewardType costType = wishType == WishCostType.Gold ? RewardType.Gold : RewardType.Diamond;

            // Must be set before IsInDonateFreeTime, which reads it, and before the request,
            // because OnGuildDonateRsp uses it to choose which counter to raise.
            curWishType = wishType;

            //如果当前是免费状态
            if (IsInDonateFreeTime() || GlobalFunc.CheckIsTokenEnough(costType, donateData.Price))
            {
                GuildDonateReq req = new GuildDonateReq();
                req.type = (int)wishType;
                NetworkLogic.SendProto(req, true);
            }
        }
    }

    /// <summary>
    /// 检查是否清扫或修缮次数已满
    /// </summary>
    /// <param name="donateData"></param>
    /// <returns></returns>
    private bool CheckIsWishCleanTimesEnough(SociatyDonateData donateData)
    {
        // Row 1 passes while its count is below SociatyWishFreeMaxTime, even past DailyCount;
        // otherwise every row needs a count below DailyCount. Example: with DailyCount 3 and a
        // free max of 5, a clean count of 4 passes, while a repair count of 3 fails.
        int count = donateData.Id == 1 ? netDatas.CleanDonateTimes : netDatas.RepariDonateTimes; //清扫参拜和修缮参拜的次数分开计算
        if (donateData.Id == 1)
        {
            bool isFree = count < ConstValueDB.Instance.GetConstByKey("SociatyWishFreeMaxTime");
            if (isFree)
            {
                return true;
            }
        }
        return count < donateData.DailyCount;
    }

    /// <summary>
    /// 判断当前参拜类型是否处于免费状态
    /// </summary>
    /// <returns></returns>
    private bool IsInDonateFreeTime()
    {
        int count = curWishType == WishCostType.Gold ? netDatas.CleanDonateTimes : netDatas.RepariDonateTimes;

        return count == 0;
    }

    /// <summary>
    /// 捐赠回复
    /// </summary>
    /// <param name="proto"></param>
    private void OnGuildDonateRsp(Protocol proto)
    {
        // A body that is not a GuildDonateRsp is ignored with no message.
        GuildDonateRsp resData = proto.GetBody() as GuildDonateRsp;
        if (resData != null && resData.error == ErrorID.Success)
        {
            SociatyDonateData donateData = SingletonVirtualDataBase<SociatyDonateDB>.Instance.GetSociatyCostData((int)curWishType);
            if (curWishType == WishCostType.Gold)   //清扫参拜
            {
                // The counters are raised locally from the reply, and these feed the next
                // CheckIsWishCleanTimesEnough and IsInDonateFreeTime.
                netDatas.CleanDonateTimes += 1;
            }
            else     //修缮参拜
            {
                netDatas.RepariDonateTimes += 1;
            }

            //增加协会活跃度和经验
            netDatas.AddSociatyActivity(donateData.Act);
            netDatas.AddSociatyExp(donateData.GuildExp);

            // Grants the row's GuildPoint as guild tokens; the times label refreshes only when the
            // reward popup's callback runs.
            AwardItemController.Show(new RewardItem[] { new RewardItem { value = donateData.GuildPoint, type = RewardType.GuildToken, count = 1 } }, () =>
            {
                goddessStatueView.UpdateTimesInfoLab();
            });

        }
        else if (resData != null)
        {
            GlobalFunc.ShowNetworkError(resData.error);
        }
    }

    /// <summary>
    /// 祈愿参拜动作
    /// </summary>
    private void DoWishClick()
    {
        // The diamond check uses the cost held in netDatas; if it fails, no request is sent.
        int curCost = netDatas.WishCostDiamond;

        if (GlobalFunc.CheckIsTokenEnough(RewardType.Diamond, curCost))
        {
            NetworkLogic.SendProto(new GuildPrayReq(), true);
        }
    }

    /// <summary>
    /// 祈愿参拜协议
    /// </summary>
    /// <param name="proto"></param>
    private void OnGuildPrayRsp(Protocol proto)
    {
        GuildPrayRsp resData = proto.GetBody() as GuildPrayRsp;
        if (resData != null && resData.error == ErrorID.Success)
        {
            // 祈愿的持续时间
            netDatas.WishEndTime = resData.tEnd;
            goddessStatueView.UpdateDruationTimeInfo(resData.tEnd);
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("GodPraySuccess"));
            netDatas.WishTimes += 1;
            goddessStatueView.UpdateTimesInfoLab();
        }
        else if (resData != null)
        {
            GlobalFunc.ShowNetworkError(resData.error);
        }
    }

    /// <summary>
    /// 显示参拜记录动作
    /// </summary>
    private void ShowHistoryRecordAction()
    {
        // isUpdataHistory starts true and is set back to true after each stone donation, so the
        // first open, and the first open after donating, fetch from the server; other opens show
        // the cached Statue record.
        if (!isUpdataHistory && netDatas.BuidlingRecords.ContainsKey(BuildingType.Statue))
        {
            ShowBuildingRecordView();
        }
        else
        {
            // Cleared before the request so that later opens use the cache.
            isUpdataHistory = false;
            NetworkLogic.SendProto(new GuildBuildingRecordReq(), true);
        }
    } 

    /// <summary>
    /// 捐赠记录返回
    /// </summary>
    /// <param name="proto"></param>
    private void OnGuildBuildingRecordRsp(Protocol proto)
    {
        GuildBuildingRecordRsp resData = proto.GetBody() as GuildBuildingRecordRsp;
        if (resData != null)
        {
            // Overwrites the Statue entry that ShowBuildingRecordView reads, so it must be stored
            // before that call.
            netDatas.BuidlingRecords[BuildingType.Statue] = resData;
            ShowBuildingRecordView();
        }
    }

    /// <summary>
    /// 显示捐赠历史记录
    /// </summary>
    private void ShowBuildingRecordView()
    {
        goddessStatueView.ShowDonateStoneRecord(netDatas.BuidlingRecords[BuildingType.Statue].records);
    }

    /// <summary>
    /// 弹出捐石页面动作
    /// </summary>
    private void ShowDonateStoneAction()
    {
        // The selector opens only if the player holds at least one gift's worth of stone.
        int needCount = baseDatas.DonateStoneBase;  //协会捐赠礼的花费
 
        if (GameMainController.Instance.MainActorAttr.GuildStone >= needCount) //玩家拥有的神殿石材
        {
            goddessStatueView.ShowDonateStoneView();
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(string.Format(GameConstDB.Instance.GetConstByKey("SociatyStoneNotEnough"), needCount));
        }
    }

    /// <summary>
    /// 捐石确认按钮动作
    /// </summary>
    /// <param name="selectCount"></param>
    private void DonateStoneAction(int selectCount)
    {
        // Kept for GuildStoneSuccess, which turns this count into rewards when the reply arrives.
        CurDonateStoneCount = selectCount;
        GuildDonateStoneReq req = new GuildDonateStoneReq();
        req.stone = selectCount;
        NetworkLogic.SendProto(req, true);
    }

    /// <summary>
    /// 捐赠神殿石材返回
    /// </summary>
    /// <param name="proto"></param>
    private void OnGuildDonateStoneRsp(Protocol proto)
    {
        GuildDonateStoneRsp resData = proto.GetBody() as GuildDonateStoneRsp;
        if (resData != null && resData.error == ErrorID.Success)
        {
            GuildStoneSuccess();
            // Requests the building list so that OnGuildBuildingListRsp redraws the main page.
            NetworkLogic.SendProto(new GuildBuildingListReq(), false);
        }
        else if (resData != null)
        {
            GlobalFunc.ShowNetworkError(resData.error);
        }
    }

    /// <summary>
    /// 捐赠成功后领取物品
    /// </summary>
    private void GuildStoneSuccess()
    {
        isUpdataHistory = true;
        // Integer division drops leftover stone: with a base of 10, donating 25 gives 2 gifts, so
        // 2 times the rate in tokens and 2 times StoneAct in activity.
        int getCount = CurDonateStoneCount / baseDatas.DonateStoneBase;   //捐赠礼数量
        int guildTokenRate = baseDatas.DonateStoneGuildTokenRate;      //每个捐赠礼换的积分

        int actAdd = baseDatas.StoneAct * getCount;
        netDatas.AddSociatyActivity(actAdd);

        AwardItemController.Show(new RewardItem[] { new RewardItem { count = 1, value = getCount * guildTokenRate, type = RewardType.GuildToken } });
    }

    /// <summary>
    /// 协会建筑列表
    /// </summary>
    /// <param name="protol"></param>
    private void OnGuildBuildingListRsp(Protocol protol)
    {
        // The protocol body is not read; the page is redrawn from netDatas.GoddessBuildingInfo.
        UpdateBuildingInfo();
    }

    /// <summary>
    /// 显示建筑升级界面
    /// </summary>
    /// <param name="UpgradeView"></param>
    /// <param name="record"></param>
    public void ShowUpgradeInfo(UISociatyBuildingUpgradeView UpgradeView, BuildingLevelupRecord record)
    {
        goddessStatueView.ShowUpgradeInfo(UpgradeView, record);
    }

    private void RegNetAction()
    {
        // Called from InitLogic, so it runs each time ShowGoddessView is called.
        AddNetworkHandler(ProtoID.CMD_GUILD_DONATE_RSP, OnGuildDonateRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_PRAY_RSP, OnGuildPrayRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_BUILDINGRECORD_RSP, OnGuildBuildingRecordRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_DONATESTONE_RSP, OnGuildDonateStoneRsp);
        AddNetworkHandler(ProtoID.CMD_GUILD_BUILDINGLIST_RSP, OnGuildBuildingListRsp);
    }
}
