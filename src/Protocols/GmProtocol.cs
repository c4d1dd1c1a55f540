/*
 * Declares protobuf-net messages for GM operations: a free-text command, pushes, static data
 * reload, closing the server, log upload, account config, listing and registration, VIP
 * experience, preset mail, name lookups, recharge and order queries, per-role logs, full-server
 * activity ratios and redeem code queries. Only GmCommandReq declares a field; every other class
 * here is empty, so it encodes as a zero-length body and only its type tells the receiver what is
 * asked. Each class derives from ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GmCommandReq : ProtoBody
    {
        /// <summary>
        /// cmd is the one field in this file, a string at tag 1, and it is null after decoding if
        /// the sender leaves it out.
        /// </summary>
        [ProtoMember(1)]
        public string cmd;
    }

    [ProtoContract]
    public class GmCommandRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GMPushReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GMPushToLosePlayerReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GMSwitchTimingPushReq : ProtoBody
    {
    }

    /// <summary>
    /// Unlike its neighbours this class has no Req, Rsp or Ntf suffix; being empty, only its type
    /// name sets it apart.
    /// </summary>
    [ProtoContract]
    public class GMStaticDataCheckReload : ProtoBody
    {
    }

    [ProtoContract]
    public class GmCloseServerReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmUploadLogReq : ProtoBody
    {
    }

    /// <summary>
    /// GmUploadLogNtf is as empty as GmUploadLogReq, so the two differ only by message type.
    /// </summary>
    [ProtoContract]
    public class GmUploadLogNtf : ProtoBody
    {
    }

    [ProtoContract]
    public class GmAccountConfigReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmAccountConfigRsp : ProtoBody
    {
    }

    /// <summary>
    /// The account listing and registration pairs are empty too, so no account name or password is
    /// carried in them.
    /// </summary>
    [ProtoContract]
    public class GmListAccountReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmListAccountRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRegisterAccountReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRegisterAccountRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmChangeVipExpReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmChangeVipExpRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmQueryPreSetsMailListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmDeletePreSetsMailListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetAchieveNameReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetAchieveNameRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetTaskNameReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetTaskNameRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetMakeDataReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetMakeDataRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRechargeInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRechargeInfoRsp : ProtoBody
    {
    }

    /// <summary>
    /// This request and those after it up to GmGetRoleVipGradeExpLogReq carry no parameters, so no
    /// role, order or time range travels in these bodies.
    /// </summary>
    [ProtoContract]
    public class GmGetIosOrderBlackListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRealTimeLoginReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRealTimeRCInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetMallConsumeRecordReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetScenarioLevelDetailsReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetActivityExchangeDetailReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetDyeDetailLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetMakeDetailLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleAchieveLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleCompetitionLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleGradeExpLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleItemLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleLoginDetailLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleSigninLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleTaskLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleTokenLogReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetRoleVipGradeExpLogReq : ProtoBody
    {
    }

    /// <summary>
    /// The Get and Set ratio messages are all empty, so no ratio value is carried in any of the
    /// four bodies.
    /// </summary>
    [ProtoContract]
    public class GmGetActivityFullServerRatioReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmGetActivityFullServerRatioRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmSetActivityFullServerRatioReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmSetActivityFullServerRatioRsp : ProtoBody
    {
    }

    /// <summary>
    /// The five redeem code Req and Rsp pairs that follow are all empty, so neither a query filter
    /// nor a result travels in them.
    /// </summary>
    [ProtoContract]
    public class GmRedeemCodeTypeListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeTypeListRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeRoundListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeRoundListRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeInfoRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeBonusInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeBonusInfoRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeRoleInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GmRedeemCodeRoleInfoRsp : ProtoBody
    {
    }
}
