/*
 * Builds a registry of message identifiers, each tying a 16-bit id to a body class, a name and a
 * flag for whether the client may send it. Every instance registers itself from its constructor
 * into three shared static tables: id to instance, body class to instance, and the set of
 * client-sendable instances. The static constructor creates the entries listed here. Init walks
 * the referenced assemblies and runs the static constructors of ProtoID subclasses so their
 * entries join the same tables. Lookups by ushort id or by body object return the registered
 * instance, or CMD_STATIC_NULL on a miss; on a shared id or body class the first registered entry
 * is kept.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Protocols
{
	#region ProtoID Definitions

	public partial class ProtoID
	{
		/// <summary>
		/// Declared without initializers and assigned one by one in the static constructor. Reading
		/// any of these first runs that constructor, so code outside the class sees them already
		/// set. Declaration order has no effect on the tables. The order of the assignments is what
		/// counts, because each assignment constructs and registers an entry, and on a shared id or
		/// body class the earlier one keeps the slot.
		/// </summary>
		public static ProtoID CMD_SERVER_PING;
		public static ProtoID CMD_SERVER_PONG;
		public static ProtoID CMD_PLAYER_ATTR_CLIENT_NTF;
		public static ProtoID CMD_GET_VERSIONDATA_REQ;
		public static ProtoID CMD_GET_VERSIONDATA_RSP;
		public static ProtoID CMD_GATE_HEARTBEATCFG_NTF;
		public static ProtoID CMD_GATE_HEARTBEAT_INFO;
		public static ProtoID CMD_GATE_KICK_NTF;
		public static ProtoID CMD_GATE_HEARTBEAT_INFO_RSP;
		public static ProtoID CMD_SCENE_CREATESCENE_REQ;
		public static ProtoID CMD_SCENE_CREATESCENE_RSP;
		public static ProtoID CMD_SCENE_JOINSCENE_REQ;
		public static ProtoID CMD_SCENE_JOINSCENE_REQ_FAIL_RSP;
		public static ProtoID CMD_SCENE_LEAVESCENE_REQ;
		public static ProtoID CMD_SCENE_KICKPLAYER_INSCENE_REQ;
		public static ProtoID CMD_SCENE_KICKPLAYER_INSCENE_FAIL_RSP;
		public static ProtoID CMD_SCENE_SCENEBRIEFINFO_LIST_REQ;
		public static ProtoID CMD_SCENE_SCENEBRIEFINFO_LIST_RSP;
		public static ProtoID CMD_SCENE_PLAYERLIST_OUTOFSCENE_REQ;
		public static ProtoID CMD_SCENE_PLAYERLIST_OUTOFSCENE_RSP;
		public static ProtoID CMD_SCENE_PLAYER_SWITCH_LINE_REQ;
		public static ProtoID CMD_SCENE_PLAYER_SWITCH_LINE_RSP;
		public static ProtoID CMD_LOGIN_USERLOGIN_REQ;
		public static ProtoID CMD_LOGIN_USERLOGIN_RSP;
		public static ProtoID CMD_LOGIN_ROLE_LIST_NTF;
		public static ProtoID CMD_LOGIN_CREATE_ROLE_REQ;
		public static ProtoID CMD_LOGIN_CREATE_ROLE_RSP;
		public static ProtoID CMD_LOGIN_SELECT_ROLE_REQ;
		public static ProtoID CMD_LOGIN_SELECT_ROLE_RSP;
		public static ProtoID CMD_LOGIN_ROLE_LIST_REQ;
		public static ProtoID CMD_LOGIN_ROLE_LIST_RSP;
		public static ProtoID CMD_LOGIN_CREATE_ACCOUNT_REQ;
		public static ProtoID CMD_LOGIN_CREATE_ACCOUNT_RSP;
		public static ProtoID CMD_LOGIN_ROLE_LOGIN_NTF;
		public static ProtoID CMD_LOGIN_SCENELOAD_COMPLETE;
		public static ProtoID CMD_LOGIN_RELOGIN_REQ;
		public static ProtoID CMD_LOGIN_RELOGIN_RSP;
		public static ProtoID CMD_LOGIN_TOKEN_NTF;
		public static ProtoID CMD_LOGIN_SENDTIME_NTF;
		public static ProtoID CMD_LOGIN_CREATE_GMACCOUNT_RSP;
		public static ProtoID CMD_LOGIN_USERLOGOUT_REQ;
		public static ProtoID CMD_LOGIN_USERLOGOUT_RSP;
		public static ProtoID CMD_GM_COMMAND_REQ;
		public static ProtoID CMD_GM_COMMAND_RSP;
		public static ProtoID CMD_GM_PUSH_LOSEPLAYER_REQ;
		public static ProtoID CMD_GM_SWITCHTIMINGPUSH_REQ;
		public static ProtoID CMD_GM_STATICDATACHECKRELOAD;
		public static ProtoID CMD_GM_LISTACCOUNT_REQ;
		public static ProtoID CMD_GM_LISTACCOUNT_RSP;
		public static ProtoID CMD_GM_REGISTERACCOUNT_REQ;
		public static ProtoID CMD_GM_REGISTERACCOUNT_RSP;
		public static ProtoID CMD_GM_CONFIGACCOUNT_REQ;
		public static ProtoID CMD_GM_CONFIGACCOUNT_RSP;
		public static ProtoID CMD_GM_REDEEMCODEROUNDLIST_REQ;
		public static ProtoID CMD_GM_REDEEMCODEROUNDLIST_RSP;
		public static ProtoID CMD_GM_REDEEMCODEBONUSINFO_REQ;
		public static ProtoID CMD_GM_REDEEMCODEBONUSINFO_RSP;
		public static ProtoID CMD_GM_REDEEMCODEROLEINFO_REQ;
		public static ProtoID CMD_GM_REDEEMCODEROLEINFO_RSP;
		public static ProtoID CMD_GM_REDEEMCODEINFO_REQ;
		public static ProtoID CMD_GM_REDEEMCODEINFO_RSP;
		public static ProtoID CMD_GM_UPLOADLOG_REQ;
		public static ProtoID CMD_GM_UPLOADLOG_RSP;
		public static ProtoID CMD_GM_PUSH_REQ;
		public static ProtoID CMD_GM_GETRECHARGEINFO_REQ;
		public static ProtoID CMD_GM_GETRECHARGEINFO_RSP;
		public static ProtoID CMD_GM_GETROLETOKENLOG_REQ;
		public static ProtoID CMD_GM_GETROLEITEMLOG_REQ;
		public static ProtoID CMD_GM_GETROLESIGNINLOG_REQ;
		public static ProtoID CMD_GM_GETROLEACHIEVELOG_REQ;
		public static ProtoID CMD_GM_GETROLETASKLOG_REQ;
		public static ProtoID CMD_GM_GETROLEGRADEEXPLOG_REQ;
		public static ProtoID CMD_GM_GETROLEVIPGRADEEXPLOG_REQ;
		public static ProtoID CMD_GM_GETROLECOMPETITIONLOG_REQ;
		public static ProtoID CMD_GM_GETREALTIMELOGIN_REQ;
		public static ProtoID CMD_GM_GETREALTIMERCINFO_REQ;
		public static ProtoID CMD_GM_GETMAKEDETAILLOG_REQ;
		public static ProtoID CMD_GM_GETDYEDETAILLOG_REQ;
		public static ProtoID CMD_GM_GETROLELOGINDETAILLOG_REQ;
		public static ProtoID CMD_GM_REDEEMCODETYPELIST_REQ;
		public static ProtoID CMD_GM_REDEEMCODETYPELIST_RSP;
		public static ProtoID CMD_GM_QUERYPRESETSMAILLIST_REQ;
		public static ProtoID CMD_GM_DELETEPRESETSMAILLIST_REQ;
		public static ProtoID CMD_GM_GETROLEACTIVITYEXCHANGE_REQ;
		public static ProtoID CMD_GM_GETTASKNAME_REQ;
		public static ProtoID CMD_GM_GETTASKNAME_RSP;
		public static ProtoID CMD_GM_GETACHIEVENAME_REQ;
		public static ProtoID CMD_GM_GETACHIEVENAME_RSP;
		public static ProtoID CMD_GM_GETMAKEDATA_REQ;
		public static ProtoID CMD_GM_GETMAKEDATA_RSP;
		public static ProtoID CMD_GM_GETMALLCONSUMERECORD_REQ;
		public static ProtoID CMD_GM_GETIOSORDERBLACKLIST_REQ;
		public static ProtoID CMD_GM_CHANGEVIPEXP_REQ;
		public static ProtoID CMD_GM_CHANGEVIPEXP_RSP;
		public static ProtoID CMD_GM_SET_ACTIVITY_FULL_SERVER_RATIO_REQ;
		public static ProtoID CMD_GM_SET_ACTIVITY_FULL_SERVER_RATIO_RSP;
		public static ProtoID CMD_GM_GET_ACTIVITY_FULL_SERVER_RATIO_REQ;
		public static ProtoID CMD_GM_GET_ACTIVITY_FULL_SERVER_RATIO_RSP;
		public static ProtoID CMD_GM_CLOSESERVER_REQ;
		public static ProtoID CMD_GM_GET_PASSLEVELDETAIL_REQ;
		public static ProtoID CMD_ITEM_LIST_REQ;
		public static ProtoID CMD_ITEM_LIST_RSP;
		public static ProtoID CMD_ITEM_REMOVE_REQ;
		public static ProtoID CMD_ITEM_REMOVE_RSP;
		public static ProtoID CMD_ITEM_USE_REQ;
		public static ProtoID CMD_ITEM_USE_RSP;
		public static ProtoID CMD_ITEM_UPDATE_NTF;
		public static ProtoID CMD_ITEM_EQUIP_REQ;
		public static ProtoID CMD_ITEM_EQUIP_RSP;
		public static ProtoID CMD_ITEM_BATCHEQUIP_REQ;
		public static ProtoID CMD_ITEM_BATCHEQUIP_RSP;
		public static ProtoID CMD_SUIT_LIST_REQ;
		public static ProtoID CMD_SUIT_LIST_RSP;
		public static ProtoID CMD_SUIT_UPDATE_NTF;
		public static ProtoID CMD_CUSTOMSUIT_SAVE_REQ;
		public static ProtoID CMD_CUSTOMSUIT_SAVE_RSP;
		public static ProtoID CMD_CUSTOMSUIT_LIST_REQ;
		public static ProtoID CMD_CUSTOMSUIT_LIST_RSP;
		public static ProtoID CMD_SUIT_STATELIST_REQ;
		public static ProtoID CMD_SUIT_STATELIST_RSP;
		public static ProtoID CMD_SUIT_STATEUPDATE_NTF;
		public static ProtoID CMD_SUIT_PUTREWARD_REQ;
		public static ProtoID CMD_SUIT_PUTREWARD_RSP;
		public static ProtoID CMD_CHAT_WORLD_REQ;
		public static ProtoID CMD_CHAT_WORLD_RSP;
		public static ProtoID CMD_MALL_GOODS_LIST_REQ;
		public static ProtoID CMD_MALL_GOODS_LIST_RSP;
		public static ProtoID CMD_MALL_QUERY_GOODS_REQ;
		public static ProtoID CMD_MALL_QUERY_GOODS_RSP;
		public static ProtoID CMD_MALL_PLAYER_BUY_MERCHANDISE_REQ;
		public static ProtoID CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP;
		public static ProtoID CMD_MALL_QUERY_GOODSLIST_REQ;
		public static ProtoID CMD_MALL_QUERY_GOODSLIST_RSP;
		public static ProtoID CMD_MALL_GOLDTRADE_REQ;
		public static ProtoID CMD_MALL_GOLDTRADE_RSP;
		public static ProtoID CMD_MALL_STAMINATRADE_REQ;
		public static ProtoID CMD_MALL_STAMINATRADE_RSP;
		public static ProtoID CMD_MALL_GOODSUPDATE_NTF;
		public static ProtoID CMD_MALL_GETGOODSINFO_REQ;
		public static ProtoID CMD_MALL_GETGOODSINFO_RSP;
		public static ProtoID CMD_MAIL_GETLIST_REQ;
		public static ProtoID CMD_MAIL_GETLIST_RSP;
		public static ProtoID CMD_MAIL_READMAIL_REQ;
		public static ProtoID CMD_MAIL_READMAIL_RSP;
		public static ProtoID CMD_MAIL_DELETEMAIL_REQ;
		public static ProtoID CMD_MAIL_DELETEMAIL_RSP;
		public static ProtoID CMD_MAIL_DRAWATTACHER_REQ;
		public static ProtoID CMD_MAIL_DRAWATTACHER_RSP;
		public static ProtoID CMD_MAIL_SENDMAIL_REQ;
		public static ProtoID CMD_MAIL_SENDMAIL_RSP;
		public static ProtoID CMD_MAIL_MAILLIST_UPDATE_NTF;
		public static ProtoID CMD_MAIL_RECEIVEMAIL_NTF;
		public static ProtoID CMD_CALCULATE_SCORE_REQ;
		public static ProtoID CMD_CALCULATE_SCORE_RSP;
		public static ProtoID CMD_ENTER_LEVEL_REQ;
		public static ProtoID CMD_ENTER_LEVEL_RSP;
		public static ProtoID CMD_MAP_LIST_REQ;
		public static ProtoID CMD_MAP_LIST_RSP;
		public static ProtoID CMD_SELECT_ANSWER_REQ;
		public static ProtoID CMD_MAP_UPDATE_NTF;
		public static ProtoID CMD_LEVEL_EQUIPBESTSCORE_REQ;
		public static ProtoID CMD_LEVEL_EQUIPBESTSCORE_RSP;
		public static ProtoID CMD_PAY_UNLOCK_LEVEL_REQ;
		public static ProtoID CMD_PAY_UNLOCK_LEVEL_RSP;
		public static ProtoID CMD_PASS_LEVEL_ONE_TIME_REQ;
		public static ProtoID CMD_PASS_LEVEL_ONE_TIME_RSP;
		public static ProtoID CMD_PASS_LEVEL_TEN_TIME_REQ;
		public static ProtoID CMD_PASS_LEVEL_TEN_TIME_RSP;
		public static ProtoID CMD_BUY_DRESS_TIPS_REQ;
		public static ProtoID CMD_BUY_DRESS_TIPS_RSP;
		public static ProtoID CMD_DRESSTIPS_INFO_REQ;
		public static ProtoID CMD_DRESSTIPS_INFO_RSP;
		public static ProtoID CMD_RECORD_SECONDSCENARIO_REQ;
		public static ProtoID CMD_RECORD_SECONDSCENARIO_RSP;
		public static ProtoID CMD_LEVEL_UNLOCKGOODS_REQ;
		public static ProtoID CMD_MAP_COLLECTIONREACHED_NTF;
		public static ProtoID CMD_LEVEL_CLOSEEFFECTS_REQ;
		public static ProtoID CMD_LEVEL_SKIPSCENARIO;
		public static ProtoID CMD_LEVEL_PASSEDSCENARIOLEVELS_NTF;
		public static ProtoID CMD_LEAVE_LEVEL_REQ;
		public static ProtoID CMD_RECORD_FIRSTSCENARIO_REQ;
		public static ProtoID CMD_RECORD_FIRSTSCENARIO_RSP;
		public static ProtoID CMD_LEVEL_GETITEMCOUNT_REQ;
		public static ProtoID CMD_LEVEL_GETITEMCOUNT_RSP;
		public static ProtoID CMD_LEVEL_UNLOCK_NTF;
		public static ProtoID CMD_SUBTITLE_ADD_REQ;
		public static ProtoID CMD_SUBTITLE_ADD_RSP;
		public static ProtoID CMD_SUBTITLE_FETCH_REQ;
		public static ProtoID CMD_SUBTITLE_FETCH_RSP;
		public static ProtoID CMD_SUBTITLE_APPEND_NTF;
		public static ProtoID CMD_SUBTITLE_DISORENABLE_NTF;
		public static ProtoID CMD_SELECTIONCOMPETITION_SEASONLEADERBOARD_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_SEASONLEADERBOARD_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_THEMELEADERBOARD_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_THEMELEADERBOARD_RSP;
		public static ProtoID CMD_ACTIVITY_LEVELFALLRANK_REQ;
		public static ProtoID CMD_ACTIVITY_LEVELFALLRANK_RSP;
		public static ProtoID CMD_ACTIVITY_SELECTCLOTHESRANK_REQ;
		public static ProtoID CMD_ACTIVITY_SELECTCLOTHESRANK_RSP;
		public static ProtoID CMD_COMPETITION_MALLLIST_REQ;
		public static ProtoID CMD_COMPETITION_MALLLIST_RSP;
		public static ProtoID CMD_COMPETITION_EXCHANGE_RSP;
		public static ProtoID CMD_COMPETITION_ENTERPK_REQ;
		public static ProtoID CMD_COMPETITION_ENTERPK_RSP;
		public static ProtoID CMD_COMPETITION_STARTPK_REQ;
		public static ProtoID CMD_COMPETITION_STARTPK_RSP;
		public static ProtoID CMD_COMPETITION_ENDPK_REQ;
		public static ProtoID CMD_COMPETITION_ENDPK_RSP;
		public static ProtoID CMD_COMPETITION_SELECTOPPO_REQ;
		public static ProtoID CMD_COMPETITION_SELECTOPPO_RSP;
		public static ProtoID CMD_COMPETITION_BUYPKTIMES_REQ;
		public static ProtoID CMD_COMPETITION_BUYPKTIMES_RSP;
		public static ProtoID CMD_COMPETITION_PKTIMES_NTF;
		public static ProtoID CMD_COMPETITION_EXCHANGE_REQ;
		public static ProtoID CMD_CHANGE_NAME_REQ;
		public static ProtoID CMD_CHANGE_NAME_RSP;
		public static ProtoID CMD_RANDOM_NAME_REQ;
		public static ProtoID CMD_RANDOM_NAME_RSP;
		public static ProtoID CMD_UPDATE_INTRODUCTION_REQ;
		public static ProtoID CMD_NOVICEGUIDE_COMPLETE_NTF;
		public static ProtoID CMD_GUIDE_PROCUPDATE_REQ;
		public static ProtoID CMD_GUIDE_PROCUPDATE_RSP;
		public static ProtoID CMD_GUIDE_INFO_REQ;
		public static ProtoID CMD_GUIDE_INFO_RSP;
		public static ProtoID CMD_OPEN_QUESTIONNAIRE_REQ;
		public static ProtoID CMD_GUIDE_GETREWARD_REQ;
		public static ProtoID CMD_GUIDE_GETREWARD_RSP;
		public static ProtoID CMD_GUIDE_GETSYSTEMSTATE_REQ;
		public static ProtoID CMD_GUIDE_GETSYSTEMSTATE_RSP;
		public static ProtoID CMD_GUIDE_STATEUPDATE_NTF;
		public static ProtoID CMD_SYSTEM_ENABLE_REQ;
		public static ProtoID CMD_SYSTEM_ENABLE_RSP;
		public static ProtoID CMD_SYSTEM_DISABLEEFFECT_REQ;
		public static ProtoID CMD_SYSTEM_EVALUATE_RESPONSE;
		public static ProtoID CMD_SYSTEM_EVALUATE_NTF;
		public static ProtoID CMD_GUIDE_RECORDSTEP_REQ;
		public static ProtoID CMD_GET_SELF_BOARD_INFO_REQ;
		public static ProtoID CMD_GET_SELF_BOARD_INFO_RSP;
		public static ProtoID CMD_SYSTEMPOST_NTF;
		public static ProtoID CMD_SYSTEMPOST_LIST_RSP;
		public static ProtoID CMD_SYSTEM_CLICK_REQ;
		public static ProtoID CMD_GET_TOKENDETAILS_RSP;
		public static ProtoID CMD_GET_ITEMDETAILS_RSP;
		public static ProtoID CMD_GET_TASKDETAILS_RSP;
		public static ProtoID CMD_GET_ACHIEVEDETAILS_RSP;
		public static ProtoID CMD_GET_SIGNINDETAILS_RSP;
		public static ProtoID CMD_GET_LEVELGRADEDETAILS_RSP;
		public static ProtoID CMD_GET_VIPGRADEDETAILS_RSP;
		public static ProtoID CMD_GET_COMPETITIONDETAILS_RSP;
		public static ProtoID CMD_GET_REALTIMELOGIN_RSP;
		public static ProtoID CMD_GET_REALTIMERCINFO_RSP;
		public static ProtoID CMD_GET_MAKEDETAIL_RSP;
		public static ProtoID CMD_GET_DYEDETAIL_RSP;
		public static ProtoID CMD_GET_LOGINDETAIL_RSP;
		public static ProtoID CMD_GET_ROLEACTIVITYEXCHANGE_RSP;
		public static ProtoID CMD_GET_MALLPURCHASEDETAIL_RSP;
		public static ProtoID CMD_STATISTICS_GET_PASSLEVELDETAIL_RSP;
		public static ProtoID CMD_BOYFRIEND_SENDGIFT_REQ;
		public static ProtoID CMD_BOYFRIEND_SENDGIFT_RSP;
		public static ProtoID CMD_BOYFRIEND_BUYSENDGIFTCOUNT_REQ;
		public static ProtoID CMD_BOYFRIEND_BUYSENDGIFTCOUNT_RSP;
		public static ProtoID CMD_BOYFRIEND_PAYUNLOCKMAP_REQ;
		public static ProtoID CMD_BOYFRIEND_PAYUNLOCKMAP_RSP;
		public static ProtoID CMD_BOYFRIEND_BUYDATINGCOUNT_REQ;
		public static ProtoID CMD_BOYFRIEND_BUYDATINGCOUNT_RSP;
		public static ProtoID CMD_BOYFRIEND_GETDATINGREWARD_REQ;
		public static ProtoID CMD_BOYFRIEND_GETDATINGREWARD_RSP;
		public static ProtoID CMD_BOYFRIEND_INFO_REQ;
		public static ProtoID CMD_BOYFRIEND_INFO_RSP;
		public static ProtoID CMD_BOYFRIEND_INFOUPDATE_NTF;
		public static ProtoID CMD_BOYFRIEND_FAVORDEGREEUPDATE_NTF;
		public static ProtoID CMD_BOYFRIEND_SELECT_REQ;
		public static ProtoID CMD_BOYFRIEND_PAYUNLOCK_REQ;
		public static ProtoID CMD_BOYFRIEND_PAYUNLOCK_RSP;
		public static ProtoID CMD_BOYFRIEND_ENTERDATINGMAP_REQ;
		public static ProtoID CMD_BOYFRIEND_ENTERDATINGMAP_RSP;
		public static ProtoID CMD_BOYFRIEND_EXITDATINGSCENARIO_REQ;
		public static ProtoID CMD_BOYFRIEND_EXITDATINGSCENARIO_RSP;
		public static ProtoID CMD_BOYFRIEND_UNLOCK_NTF;
		public static ProtoID CMD_BOYFRIEND_UPDATELOVENOTE_NTF;
		public static ProtoID CMD_BOYFRIEND_WORK_REQ;
		public static ProtoID CMD_BOYFRIEND_WORK_RSP;
		public static ProtoID CMD_BOYFRIEND_WORKUPDATE_NTF;
		public static ProtoID CMD_BOYFRIEND_DRAWINCOME_REQ;
		public static ProtoID CMD_BOYFRIEND_DRAWINCOME_RSP;
		public static ProtoID CMD_BOYFRIEND_MINIGAMERSLT_REQ;
		public static ProtoID CMD_BOYFRIEND_MINIGAMERSLT_RSP;
		public static ProtoID CMD_BOYFRIEND_PAYPASSMINIGAME_REQ;
		public static ProtoID CMD_BOYFRIEND_WORKSPEED_REQ;
		public static ProtoID CMD_BOYFRIEND_WORKSPEED_RSP;
		public static ProtoID CMD_MINI_GET_REQ;
		public static ProtoID CMD_MINI_GET_RSP;
		public static ProtoID CMD_ACTIVITY_LIST_REQ;
		public static ProtoID CMD_ACTIVITY_LIST_RSP;
		public static ProtoID CMD_ACTIVITY_DETAIL_REQ;
		public static ProtoID CMD_ACTIVITY_SEVENDAYLOGIN_DETAIL_NTF;
		public static ProtoID CMD_ACTIVITY_PUTREWARD_REQ;
		public static ProtoID CMD_ACTIVITY_PUTREWARD_RSP;
		public static ProtoID CMD_ACTIVITY_GRADEUP_DETAIL_NTF;
		public static ProtoID CMD_ACTIVITY_LEVELREWARD_DETAIL_NTF;
		public static ProtoID CMD_ACTIVITY_VIP_DETAIL_NTF;
		public static ProtoID CMD_ACTIVITY_FIRSTRECHARGEINFO_REQ;
		public static ProtoID CMD_ACTIVITY_FIRSTRECHARGEINFO_RSP;
		public static ProtoID CMD_ACTIVITY_FIRSTRECHARGE_GIFT_REQ;
		public static ProtoID CMD_ACTIVITY_FIRSTRECHARGE_GIFT_RSP;
		public static ProtoID CMD_ACTIVITY_ACCRECHARGEINFO_REQ;
		public static ProtoID CMD_ACTIVITY_ACCRECHARGEINFO_RSP;
		public static ProtoID CMD_ACTIVITY_ACCRECHARGE_GIFT_REQ;
		public static ProtoID CMD_ACTIVITY_ACCRECHARGE_GIFT_RSP;
		public static ProtoID CMD_ACTIVITY_ACCCONSUMEINFO_REQ;
		public static ProtoID CMD_ACTIVITY_ACCCONSUMEINFO_RSP;
		public static ProtoID CMD_ACTIVITY_ACCCONSUME_GIFT_REQ;
		public static ProtoID CMD_ACTIVITY_ACCCONSUME_GIFT_RSP;
		public static ProtoID CMD_ACTIVITY_PLUTUSCATINFO_REQ;
		public static ProtoID CMD_ACTIVITY_PLUTUSCATINFO_RSP;
		public static ProtoID CMD_ACTIVITY_PLUTUSCATGIFT_REQ;
		public static ProtoID CMD_ACTIVITY_PLUTUSCATGIFT_RSP;
		public static ProtoID CMD_ACTIVITY_PLUTUSCATLIST_REQ;
		public static ProtoID CMD_ACTIVITY_PLUTUSCATLIST_RSP;
		public static ProtoID CMD_ACTIVITY_MONTHCARDINFO_RSP;
		public static ProtoID CMD_ACTIVITY_MONTHCARDGIFT_REQ;
		public static ProtoID CMD_ACTIVITY_MONTHCARDGIFT_RSP;
		public static ProtoID CMD_ACTIVITY_REDPACKETINFO_RSP;
		public static ProtoID CMD_ACTIVITY_REDPACKETOP_REQ;
		public static ProtoID CMD_ACTIVITY_LEVELFALLEXCHANGE_RSP;
		public static ProtoID CMD_ACTIVITY_SELECTCLOTHES_INFO_RSP;
		public static ProtoID CMD_ACTIVITY_SELECTCLOTHES_BUYCOUNT_REQ;
		public static ProtoID CMD_ACTIVITY_SELECTCLOTHES_BUYCOUNT_RSP;
		public static ProtoID CMD_ACTIVITY_SELECTCLOTHES_EXCHANGE_REQ;
		public static ProtoID CMD_ACTIVITY_SELECTCLOTHES_EXCHANGE_RSP;
		public static ProtoID CMD_ACTIVITY_SELECTCLOTHES_REWARD_RSP;
		public static ProtoID CMD_ACTIVITY_CLICK_BTN_REQ;
		public static ProtoID CMD_ACTIVITY_CLICK_BTN_RSP;
		public static ProtoID CMD_ACTIVITY_DAILYPAY_DETAIL_NTF;
		public static ProtoID CMD_ACTIVITY_TREASUREBOXDISCOUNT_CLICK_REQ;
		public static ProtoID CMD_ACTIVITY_FBINVITEDETAIL_NTF;
		public static ProtoID CMD_ACTIVITY_FULLSERVER_INFO_RSP;
		public static ProtoID CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_REQ;
		public static ProtoID CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_RSP;
		public static ProtoID CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_CAND_DRAW_NTF;
		public static ProtoID CMD_ACTIVITY_DRAW_FULLSERVER_REACH_INFO_REQ;
		public static ProtoID CMD_ACTIVITY_DRAW_FULLSERVER_REACH_INFO_RSP;
		public static ProtoID CMD_ACTIVITY_RANDOM_GIFT_BAG_INFO_RSP;
		public static ProtoID CMD_ACTIVITY_BUY_RANDOM_GIFT_BAG_REQ;
		public static ProtoID CMD_ACTIVITY_BUY_RANDOM_GIFT_BAG_RSP;
		public static ProtoID CMD_SIGNIN_DRAWREWARD_REQ;
		public static ProtoID CMD_SIGNIN_DRAWREWARD_RSP;
		public static ProtoID CMD_SIGNIN_GETREWARDINFO_REQ;
		public static ProtoID CMD_SIGNIN_GETREWARDINFO_RSP;
		public static ProtoID CMD_SIGNIN_BOXUNLOCK_NTF;
		public static ProtoID CMD_NEWDAY_NTF;
		public static ProtoID CMD_GET_SHARE_REWARD_INFO_REQ;
		public static ProtoID CMD_GET_SHARE_REWARD_INFO_RSP;
		public static ProtoID CMD_GET_TODAY_SHARE_REWARD_REQ;
		public static ProtoID CMD_GET_TODAY_SHARE_REWARD_RSP;
		public static ProtoID CMD_RECORD_SHARE_REWARD_TIMES_REQ;
		public static ProtoID CMD_QUEST_LIST_REQ;
		public static ProtoID CMD_QUEST_LIST_RSP;
		public static ProtoID CMD_QUEST_LIST_NTF;
		public static ProtoID CMD_QUEST_PUTREWARD_REQ;
		public static ProtoID CMD_QUEST_PUTREWARD_RSP;
		public static ProtoID CMD_MANUFACTURE_INFO_REQ;
		public static ProtoID CMD_MANUFACTURE_INFO_RSP;
		public static ProtoID CMD_MANUFACTURE_MAKEDRESS_REQ;
		public static ProtoID CMD_MANUFACTURE_MAKEDRESS_RSP;
		public static ProtoID CMD_MANUFACTURE_DYEDRESS_REQ;
		public static ProtoID CMD_MANUFACTURE_DYEDRESS_RSP;
		public static ProtoID CMD_MANUFACTURE_EVOLVEDRESS_REQ;
		public static ProtoID CMD_MANUFACTURE_EVOLVEDRESS_RSP;
		public static ProtoID CMD_MANUFACTURE_DRESSEFFECTS_REQ;
		public static ProtoID CMD_MANUFACTURE_DRESSEFFECTS_RSP;
		public static ProtoID CMD_MANUFACTURE_COMPOUNDCRYSTAL_REQ;
		public static ProtoID CMD_MANUFACTURE_COMPOUNDCRYSTAL_RSP;
		public static ProtoID CMD_MANUFACTURE_INFOUPDATE_NTF;
		public static ProtoID CMD_MANUFACTURE_SUBFUNCTIONUNLOCK_NTF;
		public static ProtoID CMD_MANUFACTURE_SELECTADDITIONPOSITION_REQ;
		public static ProtoID CMD_MANUFACTURE_SELECTADDITIONPOSITION_RSP;
		public static ProtoID CMD_MANUFACTURE_ITEMSUCCESSRATE_REQ;
		public static ProtoID CMD_MANUFACTURE_ITEMSUCCESSRATE_RSP;
		public static ProtoID CMD_MANUFACTURE_BUY_WISHING_REQ;
		public static ProtoID CMD_MANUFACTURE_BUY_WISHING_RSP;
		public static ProtoID CMD_TREASUREBOX_COMPOUNDCLOVE_REQ;
		public static ProtoID CMD_TREASUREBOX_COMPOUNDCLOVE_RSP;
		public static ProtoID CMD_TREASUREBOX_LUCKYDRAW_REQ;
		public static ProtoID CMD_TREASUREBOX_LUCKYDRAW_RSP;
		public static ProtoID CMD_TREASUREBOX_EXCHANGE_REQ;
		public static ProtoID CMD_TREASUREBOX_EXCHANGE_RSP;
		public static ProtoID CMD_TREASUREBOX_INFO_REQ;
		public static ProtoID CMD_TREASUREBOX_INFO_RSP;
		public static ProtoID CMD_TREASUREBOX_MALLLIST_REQ;
		public static ProtoID CMD_TREASUREBOX_MALLLIST_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_GIVEPRAISE_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_GIVEPRAISE_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_SENDFLOWER_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_SENDFLOWER_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_SEARCHPLAYER_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_SEARCHPLAYER_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETPRAISEREWARD_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETPRAISEREWARD_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETACHIEVEMENT_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETACHIEVEMENT_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_BUYFLOWER_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_BUYFLOWER_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_EXCHANGEGOODS_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_EXCHANGEGOODS_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_INFO_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_INFO_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_RANDOMTHREEPLAYER_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_RANDOMTHREEPLAYER_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETEQUIPSCORE_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETEQUIPSCORE_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETFLOWERS_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETFLOWERS_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_READINVITATION_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_READINVITATION_RSP;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETTOPTHREEANDSELFRANK_REQ;
		public static ProtoID CMD_SELECTIONCOMPETITION_GETTOPTHREEANDSELFRANK_RSP;
		public static ProtoID CMD_EXPANDVALUE_PURCHASE_REQ;
		public static ProtoID CMD_EXPANDVALUE_PURCHASE_RSP;
		public static ProtoID CMD_SYSTEMUNLOCK_UNLOCK_NTF;
		public static ProtoID CMD_PUSH_RSP;
		public static ProtoID CMD_PUSH_SWITHTIMING_RSP;
		public static ProtoID CMD_PUSH_LOSEPLAYER_RSP;
		public static ProtoID CMD_PUSHPROXY_SAVECHANNELID_REQ;
		public static ProtoID CMD_REDEEMCODE_DRAW_REQ;
		public static ProtoID CMD_REDEEMCODE_DRAW_RSP;
		public static ProtoID CMD_PAY_TRADE_REQ;
		public static ProtoID CMD_PAY_TRADE_RSP;
		public static ProtoID CMD_PAY_GETNODRAWATTRID_REQ;
		public static ProtoID CMD_PAY_GETNODRAWATTRID_RSP;
		public static ProtoID CMD_PAY_GETRECHARGESTATE_REQ;
		public static ProtoID CMD_PAY_GETRECHARGESTATE_RSP;
		public static ProtoID CMD_PAY_GETIOSBLACKLIST_RSP;
		public static ProtoID CMD_PAY_GETATTR_REQ;
		public static ProtoID CMD_PAY_GETATTR_RSP;
		public static ProtoID CMD_FRIEND_LIST_REQ;
		public static ProtoID CMD_FRIEND_LIST_RSP;
		public static ProtoID CMD_FRIEND_CLOTHES_REQ;
		public static ProtoID CMD_FRIEND_CLOTHES_RSP;
		public static ProtoID CMD_FRIEND_SEARCH_REQ;
		public static ProtoID CMD_FRIEND_SEARCH_RSP;
		public static ProtoID CMD_FRIEND_RECOMMEND_REQ;
		public static ProtoID CMD_FRIEND_RECOMMEND_RSP;
		public static ProtoID CMD_FRIEND_REMOVE_REQ;
		public static ProtoID CMD_FRIEND_REMOVE_RSP;
		public static ProtoID CMD_FRIEND_APPLY_REQ;
		public static ProtoID CMD_FRIEND_APPLY_RSP;
		public static ProtoID CMD_FRIEND_RESPONSE_REQ;
		public static ProtoID CMD_FRIEND_RESPONSE_RSP;
		public static ProtoID CMD_FRIEND_GIFTLIST_REQ;
		public static ProtoID CMD_FRIEND_GIFTLIST_RSP;
		public static ProtoID CMD_FRIEND_SENDGIFT_REQ;
		public static ProtoID CMD_FRIEND_SENDGIFT_RSP;
		public static ProtoID CMD_FRIEND_DRAWGIFT_REQ;
		public static ProtoID CMD_FRIEND_DRAWGIFT_RSP;
		public static ProtoID CMD_LEVEL_LEADERBOARD_REQ;
		public static ProtoID CMD_LEVEL_LEADERBOARD_RSP;
		public static ProtoID CMD_LEVEL_RANKUPDATE_NTF;
		public static ProtoID CMD_ACHIEVEMENT_GET_LIST_REQ;
		public static ProtoID CMD_ACHIEVEMENT_GET_LIST_RSP;
		public static ProtoID CMD_ACHIEVEMENT_GET_REWARD_REQ;
		public static ProtoID CMD_ACHIEVEMENT_GET_REWARD_RSP;
		public static ProtoID CMD_ACHIEVEMENT_UPDATE_NTF;
		public static ProtoID CMD_GUILD_CREATE_REQ;
		public static ProtoID CMD_GUILD_CREATE_RSP;
		public static ProtoID CMD_GUILD_LIST_REQ;
		public static ProtoID CMD_GUILD_LIST_RSP;
		public static ProtoID CMD_GUILD_RECOMMEND_REQ;
		public static ProtoID CMD_GUILD_RECOMMEND_RSP;
		public static ProtoID CMD_GUILD_SEARCH_REQ;
		public static ProtoID CMD_GUILD_SEARCH_RSP;
		public static ProtoID CMD_GUILD_APPLY_REQ;
		public static ProtoID CMD_GUILD_APPLY_RSP;
		public static ProtoID CMD_GUILD_RESPONSE_REQ;
		public static ProtoID CMD_GUILD_RESPONSE_RSP;
		public static ProtoID CMD_GUILD_APPLYLIST_REQ;
		public static ProtoID CMD_GUILD_APPLYLIST_RSP;
		public static ProtoID CMD_GUILD_MEMBERLIST_REQ;
		public static ProtoID CMD_GUILD_MEMBERLIST_RSP;
		public static ProtoID CMD_GET_PLAYERCLOTHES_REQ;
		public static ProtoID CMD_GET_PLAYERCLOTHES_RSP;
		public static ProtoID CMD_GUILD_GETMAPLIST_REQ;
		public static ProtoID CMD_GUILD_GETMAPLIST_RSP;
		public static ProtoID CMD_GUILD_PASSLEVEL_REQ;
		public static ProtoID CMD_GUILD_PASSLEVEL_RSP;
		public static ProtoID CMD_GUILD_PASSLEVELQUICKLY_REQ;
		public static ProtoID CMD_GUILD_PASSLEVELQUICKLY_RSP;
		public static ProtoID CMD_GUILD_BUYPASSLEVELCOUNT_REQ;
		public static ProtoID CMD_GUILD_BUYPASSLEVELCOUNT_RSP;
		public static ProtoID CMD_GUILD_GETLEVELREWARD_REQ;
		public static ProtoID CMD_GUILD_GETLEVELREWARD_RSP;
		public static ProtoID CMD_GUILD_GETLEVELRANK_REQ;
		public static ProtoID CMD_GUILD_GETLEVELRANK_RSP;
		public static ProtoID CMD_GUILD_GETDAYSSCORERANK_REQ;
		public static ProtoID CMD_GUILD_GETDAYSSCORERANK_RSP;
		public static ProtoID CMD_GUILD_EXCHANGEGIFT_REQ;
		public static ProtoID CMD_GUILD_EXCHANGEGIFT_RSP;
		public static ProtoID CMD_GUILD_INFO_REQ;
		public static ProtoID CMD_GUILD_INFO_RSP;
		public static ProtoID CMD_GUILD_ADJUSTPOSITION_REQ;
		public static ProtoID CMD_GUILD_ADJUSTPOSITION_RSP;
		public static ProtoID CMD_GUILD_ADJUSTSUMMARY_REQ;
		public static ProtoID CMD_GUILD_ADJUSTSUMMARY_RSP;
		public static ProtoID CMD_GUILD_DISBAND_REQ;
		public static ProtoID CMD_GUILD_DISBAND_RSP;
		public static ProtoID CMD_GUILD_QUIT_REQ;
		public static ProtoID CMD_GUILD_QUIT_RSP;
		public static ProtoID CMD_GUILD_SENDMESSAGE_REQ;
		public static ProtoID CMD_GUILD_SENDMESSAGE_RSP;
		public static ProtoID CMD_GUILD_MESSAGELIST_REQ;
		public static ProtoID CMD_GUILD_MESSAGELIST_RSP;
		public static ProtoID CMD_GUILD_QUIT_NTF;
		public static ProtoID CMD_GUILD_TAOMALLLIST_REQ;
		public static ProtoID CMD_GUILD_TAOMALLLIST_NTF;
		public static ProtoID CMD_GUILD_TAOMALLEXCHANGE_REQ;
		public static ProtoID CMD_GUILD_TAOMALLEXCHANGE_RSP;
		public static ProtoID CMD_GUILD_TAOMALLLISTUPDATE_REQ;
		public static ProtoID CMD_GUILD_JEANMALLLIST_REQ;
		public static ProtoID CMD_GUILD_JEANMALLLIST_NTF;
		public static ProtoID CMD_GUILD_JEANMALLEXCHANGE_REQ;
		public static ProtoID CMD_GUILD_JEANMALLEXCHANGE_RSP;
		public static ProtoID CMD_GUILD_POSTLIST_REQ;
		public static ProtoID CMD_GUILD_POSTLIST_RSP;
		public static ProtoID CMD_GUILD_POST_NTF;
		public static ProtoID CMD_GUILD_DONATE_REQ;
		public static ProtoID CMD_GUILD_DONATE_RSP;
		public static ProtoID CMD_GUILD_PRAY_REQ;
		public static ProtoID CMD_GUILD_PRAY_RSP;
		public static ProtoID CMD_GUILD_SENDREDENVELOPE_REQ;
		public static ProtoID CMD_GUILD_SENDREDENVELOPE_RSP;
		public static ProtoID CMD_GUILD_REDENVELOPELIST_REQ;
		public static ProtoID CMD_GUILD_REDENVELOPELIST_RSP;
		public static ProtoID CMD_GUILD_DRAWREDENVELOPE_REQ;
		public static ProtoID CMD_GUILD_DRAWREDENVELOPE_RSP;
		public static ProtoID CMD_GUILD_REDENVELOPERECORD_REQ;
		public static ProtoID CMD_GUILD_REDENVELOPERECORD_RSP;
		public static ProtoID CMD_GUILD_DRAWMEMBERREWARD_REQ;
		public static ProtoID CMD_GUILD_DRAWMEMBERREWARD_RSP;
		public static ProtoID CMD_GUILD_REDENVELOPE_NTF;
		public static ProtoID CMD_GUILD_DRAWLEVELREWARD_REQ;
		public static ProtoID CMD_GUILD_DRAWLEVELREWARD_RSP;
		public static ProtoID CMD_GUILD_BUILDINGLIST_REQ;
		public static ProtoID CMD_GUILD_BUILDINGLIST_RSP;
		public static ProtoID CMD_GUILD_DONATESTONE_REQ;
		public static ProtoID CMD_GUILD_DONATESTONE_RSP;
		public static ProtoID CMD_GUILD_BUILDINGRECORD_REQ;
		public static ProtoID CMD_GUILD_BUILDINGRECORD_RSP;
		public static ProtoID CMD_GUILD_LEVELMALLLIST_REQ;
		public static ProtoID CMD_GUILD_LEVELMALLLIST_RSP;
		public static ProtoID CMD_GUILD_GETDAYSRANKREWARD_REQ;
		public static ProtoID CMD_GUILD_GETDAYSRANKREWARD_RSP;
		public static ProtoID CMD_GUILD_BUILDINGLEVELUPREWARDLIST_REQ;
		public static ProtoID CMD_GUILD_BUILDINGLEVELUPREWARDLIST_RSP;
		public static ProtoID CMD_GUILD_BUILDINGLEVELUPDRAWREWARD_REQ;
		public static ProtoID CMD_GUILD_BUILDINGLEVELUPDRAWREWARD_RSP;
		public static ProtoID CMD_GUILD_GETTASKLIST_REQ;
		public static ProtoID CMD_GUILD_GETTASKLIST_NTF;
		public static ProtoID CMD_GUILD_PAYUPDATETASKLIST_REQ;
		public static ProtoID CMD_GUILD_PAYUPDATETASKLIST_RSP;
		public static ProtoID CMD_GUILD_SUBMITTASK_REQ;
		public static ProtoID CMD_GUILD_SUBMITTASK_RSP;
		public static ProtoID CMD_GUILD_DONATELEADERBOARD_REQ;
		public static ProtoID CMD_GUILD_DONATELEADERBOARD_RSP;
		public static ProtoID CMD_GUILD_GETLEVEL_REQ;
		public static ProtoID CMD_GUILD_GETLEVEL_RSP;
		public static ProtoID CMD_GIFT_PACK_OPEN_REQ;
		public static ProtoID CMD_GIFT_PACK_OPEN_RSP;
		public static ProtoID CMD_GIFT_PACK_HAS_NEW_STATE_REQ;
		public static ProtoID CMD_GIFT_PACK_HAS_NEW_STATE_RSP;
		public static ProtoID CMD_GIFT_PACK_CANCEL_NEW_STATE_REQ;
		public static ProtoID CMD_GIFT_PACK_CANCEL_NEW_STATE_RSP;
		
		/// <summary>
		/// Numeric message id; GetModuleID takes its high byte, and both idMap and the implicit
		/// ushort conversion key on this value.
		/// </summary>
		private ushort id;
		/// <summary>
		/// Text returned by Name and ToString, so formatting or logging an entry prints this string
		/// rather than the number.
		/// </summary>
		private string name;
		/// <summary>
		/// Body class bound to this id; RegisterToBase uses it as the typeMap key that
		/// GetProtoIDByBody searches with an object's runtime type.
		/// </summary>
		private Type bodyType;
		/// <summary>
		/// Client send flag. When it is true at construction, RegisterToBase puts the instance into
		/// clientProtos, and the instance method AllowdClientSend returns the flag as is.
		/// </summary>
		private bool client;
		/// <summary>
		/// Set from the constructor's last argument; the entries built in the static constructor
		/// pass true here and CMD_STATIC_NULL passes false.
		/// </summary>
		private bool visible;

        /// <summary>
        /// Maps an id to the first instance registered with it, and backs the ushort-to-ProtoID
        /// conversion. None of the three tables has an initializer: _DelayMemberInit creates them
        /// on the first registration, which comes from CMD_STATIC_NULL's own field initializer. So
        /// they exist before the static constructor body adds anything, whatever their position
        /// relative to that field.
        /// </summary>
        private static Dictionary<ushort, ProtoID> idMap;
        /// <summary>
        /// Maps a body class to the first instance registered with it; GetProtoIDByBody reads it
        /// with the exact runtime type as key.
        /// </summary>
        private static Dictionary<Type, ProtoID> typeMap;
        /// <summary>
        /// Holds every instance constructed with the client flag set; AllowClientSend answers by
        /// membership in this set.
        /// </summary>
        private static HashSet<ProtoID> clientProtos;

		/// <summary>
		/// Sentinel with id 0, body type int and client send off; both lookups return it on a miss.
		/// As a static field initializer it runs before the static constructor body, so it is the
		/// first entry registered and holds id 0 and typeof(int) in the tables. Unlike the message
		/// fields above it is readonly.
		/// </summary>
		public static readonly ProtoID CMD_STATIC_NULL = new ProtoID(0, typeof(int), "CMD_STATIC_NULL", false, false);

		/// <summary>
		/// Protected, so only subclasses can create further ids. Construction itself registers the
		/// instance, so no separate step is needed to make a new entry visible to the lookups.
		/// </summary>
		protected ProtoID(
			ushort protoIDIn,
			Type bodyTypeIn,
			string nameIn,
			bool clientIn,
			bool visibleIn)
		{
			// All fields are set before RegisterToBase runs because registration reads BodyType
			// and the client flag from this instance. With the call moved above these lines,
			// typeMap would receive a null Type key, which Dictionary rejects with
			// ArgumentNullException, and no instance would join clientProtos.
			id = protoIDIn;
			name = nameIn;
			bodyType = bodyTypeIn;
			client = clientIn;
			visible = visibleIn;

			// The return value is dropped; RegisterToBase always returns 0.
			RegisterToBase(this);
		}

		/// <summary>
		/// Runs once, before the first access to any static member of ProtoID or the first
		/// construction, and after the CMD_STATIC_NULL initializer. Each line constructs and
		/// thereby registers one entry, so if two lines shared an id or body class the earlier line
		/// would keep the table slot. Within most name families below, the ids share a high byte,
		/// which GetModuleID returns as the module number.
		/// </summary>
		static ProtoID()
		{
			// 1025 = 4*256 + 1 and 1026 = 4*256 + 2, so GetModuleID gives 4 for both. PING is
			// client-sendable and PONG is not.
			CMD_SERVER_PING = new ProtoID(1025, typeof(ServerPing), "CMD_SERVER_PING", true, true); 
			CMD_SERVER_PONG = new ProtoID(1026, typeof(ServerPong), "CMD_SERVER_PONG", false, true); 
			// 2307 = 9*256 + 3, so this entry is module 9.
			CMD_PLAYER_ATTR_CLIENT_NTF = new ProtoID(2307, typeof(PlayerAttrClientNtf), "CMD_PLAYER_ATTR_CLIENT_NTF", false, true); 
			// 3329 and 3330 are 13*256 + 1 and 13*256 + 2, so this pair is module 13.
			CMD_GET_VERSIONDATA_REQ = new ProtoID(3329, typeof(GetVersionDataReq), "CMD_GET_VERSIONDATA_REQ", true, true); 
			CMD_GET_VERSIONDATA_RSP = new ProtoID(3330, typeof(GetVersionDataRsp), "CMD_GET_VERSIONDATA_RSP", false, true); 
			// 16649 = 65*256 + 9. The block runs to 16652, all module 65, and within it only
			// HEARTBEAT_INFO passes true for client send.
			CMD_GATE_HEARTBEATCFG_NTF = new ProtoID(16649, typeof(HeartbeatCfgNtf), "CMD_GATE_HEARTBEATCFG_NTF", false, true); 
			CMD_GATE_HEARTBEAT_INFO = new ProtoID(16650, typeof(HeartbeatInfo), "CMD_GATE_HEARTBEAT_INFO", true, true); 
			CMD_GATE_KICK_NTF = new ProtoID(16651, typeof(KickNtf), "CMD_GATE_KICK_NTF", false, true); 
			CMD_GATE_HEARTBEAT_INFO_RSP = new ProtoID(16652, typeof(HeartbeatInfoRsp), "CMD_GATE_HEARTBEAT_INFO_RSP", false, true); 
			// 16897 = 66*256 + 1 through 16926 = 66*256 + 30, all module 66. The block leaves
			// 16901 to 16905, 16907 and 16910 to 16920 unassigned, and converting one of those
			// ushorts gives CMD_STATIC_NULL.
			CMD_SCENE_CREATESCENE_REQ = new ProtoID(16897, typeof(PlayerCreateSceneReq), "CMD_SCENE_CREATESCENE_REQ", true, true); 
			CMD_SCENE_CREATESCENE_RSP = new ProtoID(16898, typeof(PlayerCreateSceneRsp), "CMD_SCENE_CREATESCENE_RSP", false, true); 
			CMD_SCENE_JOINSCENE_REQ = new ProtoID(16899, typeof(PlayerJoinSceneReq), "CMD_SCENE_JOINSCENE_REQ", true, true); 
			CMD_SCENE_JOINSCENE_REQ_FAIL_RSP = new ProtoID(16900, typeof(PlayerJoinSceneReqFailRsp), "CMD_SCENE_JOINSCENE_REQ_FAIL_RSP", false, true); 
			CMD_SCENE_LEAVESCENE_REQ = new ProtoID(16906, typeof(PlayerLeaveSceneReq), "CMD_SCENE_LEAVESCENE_REQ", true, true); 
			CMD_SCENE_KICKPLAYER_INSCENE_REQ = new ProtoID(16908, typeof(PlayerKickPlayerInSceneReq), "CMD_SCENE_KICKPLAYER_INSCENE_REQ", true, true); 
			CMD_SCENE_KICKPLAYER_INSCENE_FAIL_RSP = new ProtoID(16909, typeof(PlayerKickPlayerInSceneFailRsp), "CMD_SCENE_KICKPLAYER_INSCENE_FAIL_RSP", false, true); 
			CMD_SCENE_SCENEBRIEFINFO_LIST_REQ = new ProtoID(16921, typeof(SceneBriefInfoListReq), "CMD_SCENE_SCENEBRIEFINFO_LIST_REQ", true, true); 
			CMD_SCENE_SCENEBRIEFINFO_LIST_RSP = new ProtoID(16922, typeof(SceneBriefInfoListRsp), "CMD_SCENE_SCENEBRIEFINFO_LIST_RSP", false, true); 
			CMD_SCENE_PLAYERLIST_OUTOFSCENE_REQ = new ProtoID(16923, typeof(PlayerListOutOfSceneReq), "CMD_SCENE_PLAYERLIST_OUTOFSCENE_REQ", true, true); 
			CMD_SCENE_PLAYERLIST_OUTOFSCENE_RSP = new ProtoID(16924, typeof(PlayerListOutOfSceneRsp), "CMD_SCENE_PLAYERLIST_OUTOFSCENE_RSP", false, true); 
			CMD_SCENE_PLAYER_SWITCH_LINE_REQ = new ProtoID(16925, typeof(PlayerSwitchLineReq), "CMD_SCENE_PLAYER_SWITCH_LINE_REQ", true, true); 
			CMD_SCENE_PLAYER_SWITCH_LINE_RSP = new ProtoID(16926, typeof(PlayerSwitchLineRsp), "CMD_SCENE_PLAYER_SWITCH_LINE_RSP", false, true); 
			// 17153 = 67*256 + 1 up to 17173 = 67*256 + 21, all module 67. 17170 is not assigned
			// here, so (ProtoID)(ushort)17170 returns CMD_STATIC_NULL unless a subclass registers
			// that id.
			CMD_LOGIN_USERLOGIN_REQ = new ProtoID(17153, typeof(UserLoginReq), "CMD_LOGIN_USERLOGIN_REQ", true, true); 
			CMD_LOGIN_USERLOGIN_RSP = new ProtoID(17154, typeof(UserLoginRsp), "CMD_LOGIN_USERLOGIN_RSP", false, true); 
			CMD_LOGIN_ROLE_LIST_NTF = new ProtoID(17155, typeof(RoleListNtf), "CMD_LOGIN_ROLE_LIST_NTF", true, true); 
			CMD_LOGIN_CREATE_ROLE_REQ = new ProtoID(17156, typeof(CreateRoleReq), "CMD_LOGIN_CREATE_ROLE_REQ", true, true); 
			CMD_LOGIN_CREATE_ROLE_RSP = new ProtoID(17157, typeof(CreateRoleRsp), "CMD_LOGIN_CREATE_ROLE_RSP", false, true); 
			CMD_LOGIN_SELECT_ROLE_REQ = new ProtoID(17158, typeof(SelectRoleReq), "CMD_LOGIN_SELECT_ROLE_REQ", true, true); 
			CMD_LOGIN_SELECT_ROLE_RSP = new ProtoID(17159, typeof(SelectRoleRsp), "CMD_LOGIN_SELECT_ROLE_RSP", false, true); 
			CMD_LOGIN_ROLE_LIST_REQ = new ProtoID(17160, typeof(RoleListReq), "CMD_LOGIN_ROLE_LIST_REQ", true, true); 
			CMD_LOGIN_ROLE_LIST_RSP = new ProtoID(17161, typeof(RoleListRsp), "CMD_LOGIN_ROLE_LIST_RSP", false, true); 
			CMD_LOGIN_CREATE_ACCOUNT_REQ = new ProtoID(17162, typeof(CreateAccountReq), "CMD_LOGIN_CREATE_ACCOUNT_REQ", true, true); 
			CMD_LOGIN_CREATE_ACCOUNT_RSP = new ProtoID(17163, typeof(CreateAccountRsp), "CMD_LOGIN_CREATE_ACCOUNT_RSP", false, true); 
			CMD_LOGIN_ROLE_LOGIN_NTF = new ProtoID(17164, typeof(RoleLoginNtf), "CMD_LOGIN_ROLE_LOGIN_NTF", false, true); 
			CMD_LOGIN_SCENELOAD_COMPLETE = new ProtoID(17165, typeof(SceneLoadComplete), "CMD_LOGIN_SCENELOAD_COMPLETE", true, true); 
			CMD_LOGIN_RELOGIN_REQ = new ProtoID(17166, typeof(ReloginReq), "CMD_LOGIN_RELOGIN_REQ", true, true); 
			CMD_LOGIN_RELOGIN_RSP = new ProtoID(17167, typeof(ReloginRsp), "CMD_LOGIN_RELOGIN_RSP", false, true); 
			CMD_LOGIN_TOKEN_NTF = new ProtoID(17168, typeof(LoginTokenNtf), "CMD_LOGIN_TOKEN_NTF", false, true); 
			CMD_LOGIN_SENDTIME_NTF = new ProtoID(17169, typeof(SendSystemTimeNtf), "CMD_LOGIN_SENDTIME_NTF", false, true); 
			CMD_LOGIN_CREATE_GMACCOUNT_RSP = new ProtoID(17171, typeof(CreateGmAccountRsp), "CMD_LOGIN_CREATE_GMACCOUNT_RSP", false, true); 
			CMD_LOGIN_USERLOGOUT_REQ = new ProtoID(17172, typeof(UserLogoutReq), "CMD_LOGIN_USERLOGOUT_REQ", true, true); 
			CMD_LOGIN_USERLOGOUT_RSP = new ProtoID(17173, typeof(UserLogoutRsp), "CMD_LOGIN_USERLOGOUT_RSP", false, true); 
			// 17923 = 70*256 + 3, and the GM block runs to 18007 = 70*256 + 87, all module 70. Ids
			// 17925 to 17951 are left unassigned between the first pair and the rest.
			CMD_GM_COMMAND_REQ = new ProtoID(17923, typeof(GmCommandReq), "CMD_GM_COMMAND_REQ", true, true); 
			CMD_GM_COMMAND_RSP = new ProtoID(17924, typeof(GmCommandRsp), "CMD_GM_COMMAND_RSP", false, true); 
			CMD_GM_PUSH_LOSEPLAYER_REQ = new ProtoID(17952, typeof(GMPushToLosePlayerReq), "CMD_GM_PUSH_LOSEPLAYER_REQ", true, true); 
			CMD_GM_SWITCHTIMINGPUSH_REQ = new ProtoID(17953, typeof(GMSwitchTimingPushReq), "CMD_GM_SWITCHTIMINGPUSH_REQ", true, true); 
			CMD_GM_STATICDATACHECKRELOAD = new ProtoID(17954, typeof(GMStaticDataCheckReload), "CMD_GM_STATICDATACHECKRELOAD", true, true); 
			CMD_GM_LISTACCOUNT_REQ = new ProtoID(17955, typeof(GmListAccountReq), "CMD_GM_LISTACCOUNT_REQ", true, true); 
			CMD_GM_LISTACCOUNT_RSP = new ProtoID(17956, typeof(GmListAccountRsp), "CMD_GM_LISTACCOUNT_RSP", false, true); 
			CMD_GM_REGISTERACCOUNT_REQ = new ProtoID(17957, typeof(GmRegisterAccountReq), "CMD_GM_REGISTERACCOUNT_REQ", true, true); 
			CMD_GM_REGISTERACCOUNT_RSP = new ProtoID(17958, typeof(GmRegisterAccountRsp), "CMD_GM_REGISTERACCOUNT_RSP", false, true); 
			CMD_GM_CONFIGACCOUNT_REQ = new ProtoID(17959, typeof(GmAccountConfigReq), "CMD_GM_CONFIGACCOUNT_REQ", true, true); 
			CMD_GM_CONFIGACCOUNT_RSP = new ProtoID(17960, typeof(GmAccountConfigRsp), "CMD_GM_CONFIGACCOUNT_RSP", false, true); 
			CMD_GM_REDEEMCODEROUNDLIST_REQ = new ProtoID(17961, typeof(GmRedeemCodeRoundListReq), "CMD_GM_REDEEMCODEROUNDLIST_REQ", true, true); 
			CMD_GM_REDEEMCODEROUNDLIST_RSP = new ProtoID(17962, typeof(GmRedeemCodeRoundListRsp), "CMD_GM_REDEEMCODEROUNDLIST_RSP", false, true); 
			CMD_GM_REDEEMCODEBONUSINFO_REQ = new ProtoID(17963, typeof(GmRedeemCodeBonusInfoReq), "CMD_GM_REDEEMCODEBONUSINFO_REQ", true, true); 
			CMD_GM_REDEEMCODEBONUSINFO_RSP = new ProtoID(17964, typeof(GmRedeemCodeBonusInfoRsp), "CMD_GM_REDEEMCODEBONUSINFO_RSP", false, true); 
			CMD_GM_REDEEMCODEROLEINFO_REQ = new ProtoID(17965, typeof(GmRedeemCodeRoleInfoReq), "CMD_GM_REDEEMCODEROLEINFO_REQ", true, true); 
			CMD_GM_REDEEMCODEROLEINFO_RSP = new ProtoID(17966, typeof(GmRedeemCodeRoleInfoRsp), "CMD_GM_REDEEMCODEROLEINFO_RSP", false, true); 
			CMD_GM_REDEEMCODEINFO_REQ = new ProtoID(17967, typeof(GmRedeemCodeInfoReq), "CMD_GM_REDEEMCODEINFO_REQ", true, true); 
			CMD_GM_REDEEMCODEINFO_RSP = new ProtoID(17968, typeof(GmRedeemCodeInfoRsp), "CMD_GM_REDEEMCODEINFO_RSP", false, true); 
			CMD_GM_UPLOADLOG_REQ = new ProtoID(17969, typeof(GmUploadLogReq), "CMD_GM_UPLOADLOG_REQ", true, true); 
			// The body type here is GmUploadLogNtf, so GetProtoIDByBody on a GmUploadLogNtf
			// returns this RSP entry.
			CMD_GM_UPLOADLOG_RSP = new ProtoID(17970, typeof(GmUploadLogNtf), "CMD_GM_UPLOADLOG_RSP", false, true); 
			CMD_GM_PUSH_REQ = new ProtoID(17971, typeof(GMPushReq), "CMD_GM_PUSH_REQ", true, true); 
			CMD_GM_GETRECHARGEINFO_REQ = new ProtoID(17972, typeof(GmGetRechargeInfoReq), "CMD_GM_GETRECHARGEINFO_REQ", true, true); 
			CMD_GM_GETRECHARGEINFO_RSP = new ProtoID(17973, typeof(GmGetRechargeInfoRsp), "CMD_GM_GETRECHARGEINFO_RSP", false, true); 
			CMD_GM_GETROLETOKENLOG_REQ = new ProtoID(17974, typeof(GmGetRoleTokenLogReq), "CMD_GM_GETROLETOKENLOG_REQ", true, true); 
			CMD_GM_GETROLEITEMLOG_REQ = new ProtoID(17975, typeof(GmGetRoleItemLogReq), "CMD_GM_GETROLEITEMLOG_REQ", true, true); 
			CMD_GM_GETROLESIGNINLOG_REQ = new ProtoID(17976, typeof(GmGetRoleSigninLogReq), "CMD_GM_GETROLESIGNINLOG_REQ", true, true); 
			CMD_GM_GETROLEACHIEVELOG_REQ = new ProtoID(17977, typeof(GmGetRoleAchieveLogReq), "CMD_GM_GETROLEACHIEVELOG_REQ", true, true); 
			CMD_GM_GETROLETASKLOG_REQ = new ProtoID(17978, typeof(GmGetRoleTaskLogReq), "CMD_GM_GETROLETASKLOG_REQ", true, true); 
			CMD_GM_GETROLEGRADEEXPLOG_REQ = new ProtoID(17979, typeof(GmGetRoleGradeExpLogReq), "CMD_GM_GETROLEGRADEEXPLOG_REQ", true, true); 
			CMD_GM_GETROLEVIPGRADEEXPLOG_REQ = new ProtoID(17980, typeof(GmGetRoleVipGradeExpLogReq), "CMD_GM_GETROLEVIPGRADEEXPLOG_REQ", true, true); 
			CMD_GM_GETROLECOMPETITIONLOG_REQ = new ProtoID(17981, typeof(GmGetRoleCompetitionLogReq), "CMD_GM_GETROLECOMPETITIONLOG_REQ", true, true); 
			CMD_GM_GETREALTIMELOGIN_REQ = new ProtoID(17982, typeof(GmGetRealTimeLoginReq), "CMD_GM_GETREALTIMELOGIN_REQ", true, true); 
			CMD_GM_GETREALTIMERCINFO_REQ = new ProtoID(17983, typeof(GmGetRealTimeRCInfoReq), "CMD_GM_GETREALTIMERCINFO_REQ", true, true); 
			CMD_GM_GETMAKEDETAILLOG_REQ = new ProtoID(17984, typeof(GmGetMakeDetailLogReq), "CMD_GM_GETMAKEDETAILLOG_REQ", true, true); 
			CMD_GM_GETDYEDETAILLOG_REQ = new ProtoID(17985, typeof(GmGetDyeDetailLogReq), "CMD_GM_GETDYEDETAILLOG_REQ", true, true); 
			CMD_GM_GETROLELOGINDETAILLOG_REQ = new ProtoID(17986, typeof(GmGetRoleLoginDetailLogReq), "CMD_GM_GETROLELOGINDETAILLOG_REQ", true, true); 
			CMD_GM_REDEEMCODETYPELIST_REQ = new ProtoID(17987, typeof(GmRedeemCodeTypeListReq), "CMD_GM_REDEEMCODETYPELIST_REQ", true, true); 
			CMD_GM_REDEEMCODETYPELIST_RSP = new ProtoID(17988, typeof(GmRedeemCodeTypeListRsp), "CMD_GM_REDEEMCODETYPELIST_RSP", false, true); 
			CMD_GM_QUERYPRESETSMAILLIST_REQ = new ProtoID(17989, typeof(GmQueryPreSetsMailListReq), "CMD_GM_QUERYPRESETSMAILLIST_REQ", true, true); 
			CMD_GM_DELETEPRESETSMAILLIST_REQ = new ProtoID(17990, typeof(GmDeletePreSetsMailListReq), "CMD_GM_DELETEPRESETSMAILLIST_REQ", true, true); 
			CMD_GM_GETROLEACTIVITYEXCHANGE_REQ = new ProtoID(17991, typeof(GmGetActivityExchangeDetailReq), "CMD_GM_GETROLEACTIVITYEXCHANGE_REQ", true, true); 
			CMD_GM_GETTASKNAME_REQ = new ProtoID(17992, typeof(GmGetTaskNameReq), "CMD_GM_GETTASKNAME_REQ", true, true); 
			CMD_GM_GETTASKNAME_RSP = new ProtoID(17993, typeof(GmGetTaskNameRsp), "CMD_GM_GETTASKNAME_RSP", false, true); 
			CMD_GM_GETACHIEVENAME_REQ = new ProtoID(17994, typeof(GmGetAchieveNameReq), "CMD_GM_GETACHIEVENAME_REQ", true, true); 
			CMD_GM_GETACHIEVENAME_RSP = new ProtoID(17995, typeof(GmGetAchieveNameRsp), "CMD_GM_GETACHIEVENAME_RSP", false, true); 
			CMD_GM_GETMAKEDATA_REQ = new ProtoID(17996, typeof(GmGetMakeDataReq), "CMD_GM_GETMAKEDATA_REQ", true, true); 
			CMD_GM_GETMAKEDATA_RSP = new ProtoID(17997, typeof(GmGetMakeDataRsp), "CMD_GM_GETMAKEDATA_RSP", false, true); 
			CMD_GM_GETMALLCONSUMERECORD_REQ = new ProtoID(17998, typeof(GmGetMallConsumeRecordReq), "CMD_GM_GETMALLCONSUMERECORD_REQ", true, true); 
			CMD_GM_GETIOSORDERBLACKLIST_REQ = new ProtoID(17999, typeof(GmGetIosOrderBlackListReq), "CMD_GM_GETIOSORDERBLACKLIST_REQ", true, true); 
			CMD_GM_CHANGEVIPEXP_REQ = new ProtoID(18000, typeof(GmChangeVipExpReq), "CMD_GM_CHANGEVIPEXP_REQ", true, true); 
			CMD_GM_CHANGEVIPEXP_RSP = new ProtoID(18001, typeof(GmChangeVipExpRsp), "CMD_GM_CHANGEVIPEXP_RSP", false, true); 
			CMD_GM_SET_ACTIVITY_FULL_SERVER_RATIO_REQ = new ProtoID(18002, typeof(GmSetActivityFullServerRatioReq), "CMD_GM_SET_ACTIVITY_FULL_SERVER_RATIO_REQ", true, true); 
			CMD_GM_SET_ACTIVITY_FULL_SERVER_RATIO_RSP = new ProtoID(18003, typeof(GmSetActivityFullServerRatioRsp), "CMD_GM_SET_ACTIVITY_FULL_SERVER_RATIO_RSP", false, true); 
			CMD_GM_GET_ACTIVITY_FULL_SERVER_RATIO_REQ = new ProtoID(18004, typeof(GmGetActivityFullServerRatioReq), "CMD_GM_GET_ACTIVITY_FULL_SERVER_RATIO_REQ", true, true); 
			CMD_GM_GET_ACTIVITY_FULL_SERVER_RATIO_RSP = new ProtoID(18005, typeof(GmGetActivityFullServerRatioRsp), "CMD_GM_GET_ACTIVITY_FULL_SERVER_RATIO_RSP", false, true); 
			CMD_GM_CLOSESERVER_REQ = new ProtoID(18006, typeof(GmCloseServerReq), "CMD_GM_CLOSESERVER_REQ", true, true); 
			// Bound to GmGetScenarioLevelDetailsReq; a lookup by that body type lands on this
			// entry.
			CMD_GM_GET_PASSLEVELDETAIL_REQ = new ProtoID(18007, typeof(GmGetScenarioLevelDetailsReq), "CMD_GM_GET_PASSLEVELDETAIL_REQ", true, true); 
			// 18177 = 71*256 + 1. The ITEM, SUIT and CUSTOMSUIT entries up to 18202 = 71*256 + 26
			// all return 71 from GetModuleID. 18179, 18180 and 18188 are unassigned.
			CMD_ITEM_LIST_REQ = new ProtoID(18177, typeof(ItemListReq), "CMD_ITEM_LIST_REQ", true, true); 
			CMD_ITEM_LIST_RSP = new ProtoID(18178, typeof(ItemListRsp), "CMD_ITEM_LIST_RSP", false, true); 
			CMD_ITEM_REMOVE_REQ = new ProtoID(18181, typeof(ItemRemoveReq), "CMD_ITEM_REMOVE_REQ", true, true); 
			CMD_ITEM_REMOVE_RSP = new ProtoID(18182, typeof(ItemRemoveRsp), "CMD_ITEM_REMOVE_RSP", false, true); 
			CMD_ITEM_USE_REQ = new ProtoID(18183, typeof(ItemUseReq), "CMD_ITEM_USE_REQ", true, true); 
			CMD_ITEM_USE_RSP = new ProtoID(18184, typeof(ItemUseRsp), "CMD_ITEM_USE_RSP", false, true); 
			CMD_ITEM_UPDATE_NTF = new ProtoID(18185, typeof(ItemUpdateNtf), "CMD_ITEM_UPDATE_NTF", false, true); 
			CMD_ITEM_EQUIP_REQ = new ProtoID(18186, typeof(ItemEquipReq), "CMD_ITEM_EQUIP_REQ", true, true); 
			CMD_ITEM_EQUIP_RSP = new ProtoID(18187, typeof(ItemEquipRsp), "CMD_ITEM_EQUIP_RSP", false, true); 
			CMD_ITEM_BATCHEQUIP_REQ = new ProtoID(18189, typeof(ItemBatchEquipReq), "CMD_ITEM_BATCHEQUIP_REQ", true, true); 
			CMD_ITEM_BATCHEQUIP_RSP = new ProtoID(18190, typeof(ItemBatchEquipRsp), "CMD_ITEM_BATCHEQUIP_RSP", false, true); 
			CMD_SUIT_LIST_REQ = new ProtoID(18191, typeof(SuitListReq), "CMD_SUIT_LIST_REQ", true, true); 
			CMD_SUIT_LIST_RSP = new ProtoID(18192, typeof(SuitListRsp), "CMD_SUIT_LIST_RSP", false, true); 
			CMD_SUIT_UPDATE_NTF = new ProtoID(18193, typeof(SuitUpdateNtf), "CMD_SUIT_UPDATE_NTF", false, true); 
			CMD_CUSTOMSUIT_SAVE_REQ = new ProtoID(18194, typeof(SaveCustomSuitReq), "CMD_CUSTOMSUIT_SAVE_REQ", true, true); 
			CMD_CUSTOMSUIT_SAVE_RSP = new ProtoID(18195, typeof(SaveCustomSuitRsp), "CMD_CUSTOMSUIT_SAVE_RSP", false, true); 
			CMD_CUSTOMSUIT_LIST_REQ = new ProtoID(18196, typeof(CustomSuitListReq), "CMD_CUSTOMSUIT_LIST_REQ", true, true); 
			CMD_CUSTOMSUIT_LIST_RSP = new ProtoID(18197, typeof(CustomSuitListRsp), "CMD_CUSTOMSUIT_LIST_RSP", false, true); 
			CMD_SUIT_STATELIST_REQ = new ProtoID(18198, typeof(SuitStateListReq), "CMD_SUIT_STATELIST_REQ", true, true); 
			CMD_SUIT_STATELIST_RSP = new ProtoID(18199, typeof(SuitStateListRsp), "CMD_SUIT_STATELIST_RSP", false, true); 
			CMD_SUIT_STATEUPDATE_NTF = new ProtoID(18200, typeof(SuitStateUpdateNtf), "CMD_SUIT_STATEUPDATE_NTF", false, true); 
			CMD_SUIT_PUTREWARD_REQ = new ProtoID(18201, typeof(SuitRewardPutReq), "CMD_SUIT_PUTREWARD_REQ", true, true); 
			CMD_SUIT_PUTREWARD_RSP = new ProtoID(18202, typeof(SuitRewardPutRsp), "CMD_SUIT_PUTREWARD_RSP", false, true); 
			// 18433 = 72*256 + 1, so the chat pair is module 72.
			CMD_CHAT_WORLD_REQ = new ProtoID(18433, typeof(ChatWorldReq), "CMD_CHAT_WORLD_REQ", true, true); 
			CMD_CHAT_WORLD_RSP = new ProtoID(18434, typeof(ChatWorldRsp), "CMD_CHAT_WORLD_RSP", false, true); 
			// 18945 = 74*256 + 1 through 18982 = 74*256 + 38, all module 74. 18949 to 18966, 18971
			// to 18974 and 18980 are unassigned.
			CMD_MALL_GOODS_LIST_REQ = new ProtoID(18945, typeof(GoodsListReq), "CMD_MALL_GOODS_LIST_REQ", true, true); 
			CMD_MALL_GOODS_LIST_RSP = new ProtoID(18946, typeof(GoodsListRsp), "CMD_MALL_GOODS_LIST_RSP", false, true); 
			CMD_MALL_QUERY_GOODS_REQ = new ProtoID(18947, typeof(QueryGoodsReq), "CMD_MALL_QUERY_GOODS_REQ", true, true); 
			CMD_MALL_QUERY_GOODS_RSP = new ProtoID(18948, typeof(QueryGoodsRsp), "CMD_MALL_QUERY_GOODS_RSP", false, true); 
			CMD_MALL_PLAYER_BUY_MERCHANDISE_REQ = new ProtoID(18967, typeof(PlayerBuyMerchandiseReq), "CMD_MALL_PLAYER_BUY_MERCHANDISE_REQ", true, true); 
			CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP = new ProtoID(18968, typeof(PlayerBuyMerchandiseRsp), "CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP", false, true); 
			CMD_MALL_QUERY_GOODSLIST_REQ = new ProtoID(18969, typeof(QueryGoodsListReq), "CMD_MALL_QUERY_GOODSLIST_REQ", true, true); 
			CMD_MALL_QUERY_GOODSLIST_RSP = new ProtoID(18970, typeof(QueryGoodsListRsp), "CMD_MALL_QUERY_GOODSLIST_RSP", false, true); 
			CMD_MALL_GOLDTRADE_REQ = new ProtoID(18975, typeof(GoldTradeReq), "CMD_MALL_GOLDTRADE_REQ", true, true); 
			CMD_MALL_GOLDTRADE_RSP = new ProtoID(18976, typeof(GoldTradeRsp), "CMD_MALL_GOLDTRADE_RSP", false, true); 
			CMD_MALL_STAMINATRADE_REQ = new ProtoID(18977, typeof(StaminaTradeReq), "CMD_MALL_STAMINATRADE_REQ", true, true); 
			CMD_MALL_STAMINATRADE_RSP = new ProtoID(18978, typeof(StaminaTradeRsp), "CMD_MALL_STAMINATRADE_RSP", false, true); 
			CMD_MALL_GOODSUPDATE_NTF = new ProtoID(18979, typeof(MallGoodsUpdateNtf), "CMD_MALL_GOODSUPDATE_NTF", false, true); 
			CMD_MALL_GETGOODSINFO_REQ = new ProtoID(18981, typeof(GetGoodsInfoReq), "CMD_MALL_GETGOODSINFO_REQ", true, true); 
			CMD_MALL_GETGOODSINFO_RSP = new ProtoID(18982, typeof(GetGoodsInfoRsp), "CMD_MALL_GETGOODSINFO_RSP", false, true); 
			// 19201 = 75*256 + 1 through 19214, all module 75. 19211 and 19212 are unassigned.
			CMD_MAIL_GETLIST_REQ = new ProtoID(19201, typeof(GetRoleMailListReq), "CMD_MAIL_GETLIST_REQ", true, true); 
			CMD_MAIL_GETLIST_RSP = new ProtoID(19202, typeof(GetRoleMailListRsp), "CMD_MAIL_GETLIST_RSP", false, true); 
			CMD_MAIL_READMAIL_REQ = new ProtoID(19203, typeof(ReadMailReq), "CMD_MAIL_READMAIL_REQ", true, true); 
			CMD_MAIL_READMAIL_RSP = new ProtoID(19204, typeof(ReadMailRsp), "CMD_MAIL_READMAIL_RSP", false, true); 
			CMD_MAIL_DELETEMAIL_REQ = new ProtoID(19205, typeof(DeleteMailReq), "CMD_MAIL_DELETEMAIL_REQ", true, true); 
			CMD_MAIL_DELETEMAIL_RSP = new ProtoID(19206, typeof(DeleteMailRsp), "CMD_MAIL_DELETEMAIL_RSP", false, true); 
			CMD_MAIL_DRAWATTACHER_REQ = new ProtoID(19207, typeof(DrawMailAttacherReq), "CMD_MAIL_DRAWATTACHER_REQ", true, true); 
			CMD_MAIL_DRAWATTACHER_RSP = new ProtoID(19208, typeof(DrawMailAttacherRsp), "CMD_MAIL_DRAWATTACHER_RSP", false, true); 
			CMD_MAIL_SENDMAIL_REQ = new ProtoID(19209, typeof(SendMailReq), "CMD_MAIL_SENDMAIL_REQ", true, true); 
			CMD_MAIL_SENDMAIL_RSP = new ProtoID(19210, typeof(SendMailRsp), "CMD_MAIL_SENDMAIL_RSP", false, true); 
			CMD_MAIL_MAILLIST_UPDATE_NTF = new ProtoID(19213, typeof(MailListUpdateNtf), "CMD_MAIL_MAILLIST_UPDATE_NTF", true, true); 
			CMD_MAIL_RECEIVEMAIL_NTF = new ProtoID(19214, typeof(ReceivedMailNtf), "CMD_MAIL_RECEIVEMAIL_NTF", true, true); 
			// 19457 = 76*256 + 1, so this pair is module 76.
			CMD_CALCULATE_SCORE_REQ = new ProtoID(19457, typeof(CalculateScoreReq), "CMD_CALCULATE_SCORE_REQ", true, true); 
			CMD_CALCULATE_SCORE_RSP = new ProtoID(19458, typeof(CalculateScoreRsp), "CMD_CALCULATE_SCORE_RSP", false, true); 
			// 19713 = 77*256 + 1 through 19751 = 77*256 + 39, all module 77. 19721, 19735 to 19738
			// and 19744 to 19746 are unassigned.
			CMD_ENTER_LEVEL_REQ = new ProtoID(19713, typeof(EnterLevelReq), "CMD_ENTER_LEVEL_REQ", true, true); 
			CMD_ENTER_LEVEL_RSP = new ProtoID(19714, typeof(EnterLevelRsp), "CMD_ENTER_LEVEL_RSP", false, true); 
			CMD_MAP_LIST_REQ = new ProtoID(19715, typeof(MapListReq), "CMD_MAP_LIST_REQ", true, true); 
			CMD_MAP_LIST_RSP = new ProtoID(19716, typeof(MapListRsp), "CMD_MAP_LIST_RSP", false, true); 
			CMD_SELECT_ANSWER_REQ = new ProtoID(19717, typeof(SelectAnswerReq), "CMD_SELECT_ANSWER_REQ", true, true); 
			CMD_MAP_UPDATE_NTF = new ProtoID(19718, typeof(MapListUpdataNtf), "CMD_MAP_UPDATE_NTF", false, true); 
			CMD_LEVEL_EQUIPBESTSCORE_REQ = new ProtoID(19719, typeof(EquipBestScoreReq), "CMD_LEVEL_EQUIPBESTSCORE_REQ", true, true); 
			CMD_LEVEL_EQUIPBESTSCORE_RSP = new ProtoID(19720, typeof(EquipBestScoreRsp), "CMD_LEVEL_EQUIPBESTSCORE_RSP", false, true); 
			CMD_PAY_UNLOCK_LEVEL_REQ = new ProtoID(19722, typeof(PayUnlockLevelReq), "CMD_PAY_UNLOCK_LEVEL_REQ", true, true); 
			CMD_PAY_UNLOCK_LEVEL_RSP = new ProtoID(19723, typeof(PayUnlockLevelRsp), "CMD_PAY_UNLOCK_LEVEL_RSP", false, true); 
			CMD_PASS_LEVEL_ONE_TIME_REQ = new ProtoID(19724, typeof(PassLevelOneTimeReq), "CMD_PASS_LEVEL_ONE_TIME_REQ", true, true); 
			CMD_PASS_LEVEL_ONE_TIME_RSP = new ProtoID(19725, typeof(PassLevelOneTimeRsp), "CMD_PASS_LEVEL_ONE_TIME_RSP", false, true); 
			CMD_PASS_LEVEL_TEN_TIME_REQ = new ProtoID(19726, typeof(PassLevelTenTimeReq), "CMD_PASS_LEVEL_TEN_TIME_REQ", true, true); 
			CMD_PASS_LEVEL_TEN_TIME_RSP = new ProtoID(19727, typeof(PassLevelTenTimeRsp), "CMD_PASS_LEVEL_TEN_TIME_RSP", false, true); 
			CMD_BUY_DRESS_TIPS_REQ = new ProtoID(19728, typeof(BuyDressTipsReq), "CMD_BUY_DRESS_TIPS_REQ", true, true); 
			CMD_BUY_DRESS_TIPS_RSP = new ProtoID(19729, typeof(BuyDressTipsRsp), "CMD_BUY_DRESS_TIPS_RSP", false, true); 
			CMD_DRESSTIPS_INFO_REQ = new ProtoID(19730, typeof(DressTipsInfoReq), "CMD_DRESSTIPS_INFO_REQ", true, true); 
			CMD_DRESSTIPS_INFO_RSP = new ProtoID(19731, typeof(DressTipsInfoRsp), "CMD_DRESSTIPS_INFO_RSP", false, true); 
			CMD_RECORD_SECONDSCENARIO_REQ = new ProtoID(19732, typeof(RecordSecondScenarioReq), "CMD_RECORD_SECONDSCENARIO_REQ", true, true); 
			CMD_RECORD_SECONDSCENARIO_RSP = new ProtoID(19733, typeof(RecordSecondScenarioRsp), "CMD_RECORD_SECONDSCENARIO_RSP", false, true); 
			// The body type is MallGoodsInfoReq, so a lookup by that body returns this LEVEL entry
			// and not one of the MALL entries.
			CMD_LEVEL_UNLOCKGOODS_REQ = new ProtoID(19734, typeof(MallGoodsInfoReq), "CMD_LEVEL_UNLOCKGOODS_REQ", true, true); 
			CMD_MAP_COLLECTIONREACHED_NTF = new ProtoID(19739, typeof(CollectionReachedNtf), "CMD_MAP_COLLECTIONREACHED_NTF", false, true); 
			CMD_LEVEL_CLOSEEFFECTS_REQ = new ProtoID(19740, typeof(CloseLevelUnlockEffectsReq), "CMD_LEVEL_CLOSEEFFECTS_REQ", true, true); 
			CMD_LEVEL_SKIPSCENARIO = new ProtoID(19741, typeof(SkipScenario), "CMD_LEVEL_SKIPSCENARIO", true, true); 
			CMD_LEVEL_PASSEDSCENARIOLEVELS_NTF = new ProtoID(19742, typeof(PassedScenarioLevelsNtf), "CMD_LEVEL_PASSEDSCENARIOLEVELS_NTF", false, true); 
			CMD_LEAVE_LEVEL_REQ = new ProtoID(19743, typeof(LeaveLevelReq), "CMD_LEAVE_LEVEL_REQ", true, true); 
			CMD_RECORD_FIRSTSCENARIO_REQ = new ProtoID(19747, typeof(RecordFirstScenarioReq), "CMD_RECORD_FIRSTSCENARIO_REQ", true, true); 
			CMD_RECORD_FIRSTSCENARIO_RSP = new ProtoID(19748, typeof(RecordFirstScenarioRsp), "CMD_RECORD_FIRSTSCENARIO_RSP", false, true); 
			CMD_LEVEL_GETITEMCOUNT_REQ = new ProtoID(19749, typeof(GetItemCollectionCountReq), "CMD_LEVEL_GETITEMCOUNT_REQ", true, true); 
			CMD_LEVEL_GETITEMCOUNT_RSP = new ProtoID(19750, typeof(GetItemCollectionCountRsp), "CMD_LEVEL_GETITEMCOUNT_RSP", false, true); 
			CMD_LEVEL_UNLOCK_NTF = new ProtoID(19751, typeof(UnlockLevelNtf), "CMD_LEVEL_UNLOCK_NTF", false, true); 
			// 19969 = 78*256 + 1 through 19983 = 78*256 + 15, all module 78. 19974 to 19982 are
			// unassigned.
			CMD_SUBTITLE_ADD_REQ = new ProtoID(19969, typeof(AddSubtitleReq), "CMD_SUBTITLE_ADD_REQ", true, true); 
			CMD_SUBTITLE_ADD_RSP = new ProtoID(19970, typeof(AddSubtitleRsp), "CMD_SUBTITLE_ADD_RSP", false, true); 
			CMD_SUBTITLE_FETCH_REQ = new ProtoID(19971, typeof(SubtitleFetchReq), "CMD_SUBTITLE_FETCH_REQ", true, true); 
			CMD_SUBTITLE_FETCH_RSP = new ProtoID(19972, typeof(SubtitleFetchRsp), "CMD_SUBTITLE_FETCH_RSP", false, true); 
			CMD_SUBTITLE_APPEND_NTF = new ProtoID(19973, typeof(AppendSubtitleNtf), "CMD_SUBTITLE_APPEND_NTF", false, true); 
			CMD_SUBTITLE_DISORENABLE_NTF = new ProtoID(19983, typeof(DisOREnableSubtitleNtf), "CMD_SUBTITLE_DISORENABLE_NTF", false, true); 
			// 20229 = 79*256 + 5 through 20239 = 79*256 + 15. The SELECTIONCOMPETITION leaderboard
			// entries and the ACTIVITY rank entries here all give module 79.
			CMD_SELECTIONCOMPETITION_SEASONLEADERBOARD_REQ = new ProtoID(20229, typeof(GetSeasonLeaderboardReq), "CMD_SELECTIONCOMPETITION_SEASONLEADERBOARD_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_SEASONLEADERBOARD_RSP = new ProtoID(20230, typeof(GetSeasonLeaderboardRsp), "CMD_SELECTIONCOMPETITION_SEASONLEADERBOARD_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_THEMELEADERBOARD_REQ = new ProtoID(20231, typeof(GetThemeLeaderboardReq), "CMD_SELECTIONCOMPETITION_THEMELEADERBOARD_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_THEMELEADERBOARD_RSP = new ProtoID(20232, typeof(GetThemeLeaderboardRsp), "CMD_SELECTIONCOMPETITION_THEMELEADERBOARD_RSP", false, true); 
			CMD_ACTIVITY_LEVELFALLRANK_REQ = new ProtoID(20235, typeof(LevelFallLeaderboardReq), "CMD_ACTIVITY_LEVELFALLRANK_REQ", true, true); 
			CMD_ACTIVITY_LEVELFALLRANK_RSP = new ProtoID(20236, typeof(LevelFallLeaderboardRsp), "CMD_ACTIVITY_LEVELFALLRANK_RSP", false, true); 
			CMD_ACTIVITY_SELECTCLOTHESRANK_REQ = new ProtoID(20238, typeof(SelectClothesLeaderboardReq), "CMD_ACTIVITY_SELECTCLOTHESRANK_REQ", true, true); 
			CMD_ACTIVITY_SELECTCLOTHESRANK_RSP = new ProtoID(20239, typeof(SelectClothesLeaderboardRsp), "CMD_ACTIVITY_SELECTCLOTHESRANK_RSP", false, true); 
			// 20490 = 80*256 + 10 through 20514 = 80*256 + 34, all module 80. 20492 and 20494 to
			// 20503 are unassigned.
			CMD_COMPETITION_MALLLIST_REQ = new ProtoID(20490, typeof(CompetitionMallListReq), "CMD_COMPETITION_MALLLIST_REQ", true, true); 
			CMD_COMPETITION_MALLLIST_RSP = new ProtoID(20491, typeof(CompetitionMallListRsp), "CMD_COMPETITION_MALLLIST_RSP", false, true); 
			// Registered before its REQ, which is built further down at 20737. Registration order
			// only matters when ids or body classes collide.
			CMD_COMPETITION_EXCHANGE_RSP = new ProtoID(20493, typeof(CompetitionExchangeRsp), "CMD_COMPETITION_EXCHANGE_RSP", false, true); 
			CMD_COMPETITION_ENTERPK_REQ = new ProtoID(20504, typeof(EnterPkReq), "CMD_COMPETITION_ENTERPK_REQ", true, true); 
			CMD_COMPETITION_ENTERPK_RSP = new ProtoID(20505, typeof(EnterPkRsp), "CMD_COMPETITION_ENTERPK_RSP", false, true); 
			CMD_COMPETITION_STARTPK_REQ = new ProtoID(20506, typeof(StartPkReq), "CMD_COMPETITION_STARTPK_REQ", true, true); 
			CMD_COMPETITION_STARTPK_RSP = new ProtoID(20507, typeof(StartPkRsp), "CMD_COMPETITION_STARTPK_RSP", false, true); 
			CMD_COMPETITION_ENDPK_REQ = new ProtoID(20508, typeof(EndPkReq), "CMD_COMPETITION_ENDPK_REQ", true, true); 
			CMD_COMPETITION_ENDPK_RSP = new ProtoID(20509, typeof(EndPkRsp), "CMD_COMPETITION_ENDPK_RSP", false, true); 
			CMD_COMPETITION_SELECTOPPO_REQ = new ProtoID(20510, typeof(SelectOppoReq), "CMD_COMPETITION_SELECTOPPO_REQ", true, true); 
			CMD_COMPETITION_SELECTOPPO_RSP = new ProtoID(20511, typeof(SelectOppoRsp), "CMD_COMPETITION_SELECTOPPO_RSP", false, true); 
			CMD_COMPETITION_BUYPKTIMES_REQ = new ProtoID(20512, typeof(BuyPkTimesReq), "CMD_COMPETITION_BUYPKTIMES_REQ", true, true); 
			CMD_COMPETITION_BUYPKTIMES_RSP = new ProtoID(20513, typeof(BuyPkTimesRsp), "CMD_COMPETITION_BUYPKTIMES_RSP", false, true); 
			CMD_COMPETITION_PKTIMES_NTF = new ProtoID(20514, typeof(PkTimesUpdateNtf), "CMD_COMPETITION_PKTIMES_NTF", false, true); 
			// 20737 = 81*256 + 1, so GetModuleID returns 81 for this entry.
			CMD_COMPETITION_EXCHANGE_REQ = new ProtoID(20737, typeof(CompetitionExchangeReq), "CMD_COMPETITION_EXCHANGE_REQ", true, true); 
			// 20993 = 82*256 + 1 through 21017 = 82*256 + 25, all module 82. 21012 is unassigned.
			CMD_CHANGE_NAME_REQ = new ProtoID(20993, typeof(ChangeNameReq), "CMD_CHANGE_NAME_REQ", true, true); 
			CMD_CHANGE_NAME_RSP = new ProtoID(20994, typeof(ChangeNameRsp), "CMD_CHANGE_NAME_RSP", false, true); 
			CMD_RANDOM_NAME_REQ = new ProtoID(20995, typeof(RandomNameReq), "CMD_RANDOM_NAME_REQ", true, true); 
			CMD_RANDOM_NAME_RSP = new ProtoID(20996, typeof(RandomNameRsp), "CMD_RANDOM_NAME_RSP", false, true); 
			CMD_UPDATE_INTRODUCTION_REQ = new ProtoID(20997, typeof(UpdateIntroductionReq), "CMD_UPDATE_INTRODUCTION_REQ", true, true); 
			// Passes true for client send although its name ends in NTF. The flag, not the name,
			// decides membership in clientProtos.
			CMD_NOVICEGUIDE_COMPLETE_NTF = new ProtoID(20998, typeof(NoviceGuideCompleteNtf), "CMD_NOVICEGUIDE_COMPLETE_NTF", true, true); 
			CMD_GUIDE_PROCUPDATE_REQ = new ProtoID(20999, typeof(UpdateGuideProcessReq), "CMD_GUIDE_PROCUPDATE_REQ", true, true); 
			CMD_GUIDE_PROCUPDATE_RSP = new ProtoID(21000, typeof(UpdateGuideProcessRsp), "CMD_GUIDE_PROCUPDATE_RSP", false, true); 
			CMD_GUIDE_INFO_REQ = new ProtoID(21001, typeof(GuideInfoReq), "CMD_GUIDE_INFO_REQ", true, true); 
			CMD_GUIDE_INFO_RSP = new ProtoID(21002, typeof(GuideInfoRsp), "CMD_GUIDE_INFO_RSP", false, true); 
			CMD_OPEN_QUESTIONNAIRE_REQ = new ProtoID(21003, typeof(OpenQuestionnaireReq), "CMD_OPEN_QUESTIONNAIRE_REQ", true, true); 
			CMD_GUIDE_GETREWARD_REQ = new ProtoID(21004, typeof(GetGuideRewardReq), "CMD_GUIDE_GETREWARD_REQ", true, true); 
			CMD_GUIDE_GETREWARD_RSP = new ProtoID(21005, typeof(GetGuideRewardRsp), "CMD_GUIDE_GETREWARD_RSP", false, true); 
			CMD_GUIDE_GETSYSTEMSTATE_REQ = new ProtoID(21006, typeof(GetNoviceSystemStateReq), "CMD_GUIDE_GETSYSTEMSTATE_REQ", true, true); 
			CMD_GUIDE_GETSYSTEMSTATE_RSP = new ProtoID(21007, typeof(GetNoviceSystemStateRsp), "CMD_GUIDE_GETSYSTEMSTATE_RSP", false, true); 
			CMD_GUIDE_STATEUPDATE_NTF = new ProtoID(21008, typeof(NoviceSystemStateUpdateNtf), "CMD_GUIDE_STATEUPDATE_NTF", false, true); 
			CMD_SYSTEM_ENABLE_REQ = new ProtoID(21009, typeof(SystemEnableReq), "CMD_SYSTEM_ENABLE_REQ", true, true); 
			CMD_SYSTEM_ENABLE_RSP = new ProtoID(21010, typeof(SystemEnableRsp), "CMD_SYSTEM_ENABLE_RSP", false, true); 
			CMD_SYSTEM_DISABLEEFFECT_REQ = new ProtoID(21011, typeof(DisableSystemEffectReq), "CMD_SYSTEM_DISABLEEFFECT_REQ", true, true); 
			CMD_SYSTEM_EVALUATE_RESPONSE = new ProtoID(21013, typeof(EvaluateResponse), "CMD_SYSTEM_EVALUATE_RESPONSE", true, true); 
			CMD_SYSTEM_EVALUATE_NTF = new ProtoID(21014, typeof(EvaluateNtf), "CMD_SYSTEM_EVALUATE_NTF", false, true); 
			CMD_GUIDE_RECORDSTEP_REQ = new ProtoID(21015, typeof(RecordNoviceStepReq), "CMD_GUIDE_RECORDSTEP_REQ", true, true); 
			CMD_GET_SELF_BOARD_INFO_REQ = new ProtoID(21016, typeof(GetSelfBoardInfoReq), "CMD_GET_SELF_BOARD_INFO_REQ", true, true); 
			CMD_GET_SELF_BOARD_INFO_RSP = new ProtoID(21017, typeof(GetSelfBoardInfoRsp), "CMD_GET_SELF_BOARD_INFO_RSP", false, true); 
			// 21250 = 83*256 + 2 and 21252 = 83*256 + 4, so both entries are module 83.
			CMD_SYSTEMPOST_NTF = new ProtoID(21250, typeof(SystemPostNtf), "CMD_SYSTEMPOST_NTF", false, true); 
			CMD_SYSTEMPOST_LIST_RSP = new ProtoID(21252, typeof(SystemPostListRsp), "CMD_SYSTEMPOST_LIST_RSP", false, true); 
			// 21519 = 84*256 + 15, module 84, with AllStatisticsReq as its body type. A lookup by
			// that type returns this entry.
			CMD_SYSTEM_CLICK_REQ = new ProtoID(21519, typeof(AllStatisticsReq), "CMD_SYSTEM_CLICK_REQ", true, true); 
			// The detail RSP entries from 21554 to 21597 = 84*256 + 93 share module 84 with the
			// entry above. They take even ids except 21583, 21585 and 21597, and each passes false
			// for client send.
			CMD_GET_TOKENDETAILS_RSP = new ProtoID(21554, typeof(GetRoleTokenDetailsRsp), "CMD_GET_TOKENDETAILS_RSP", false, true); 
			CMD_GET_ITEMDETAILS_RSP = new ProtoID(21556, typeof(GetRoleItemDetailsRsp), "CMD_GET_ITEMDETAILS_RSP", false, true); 
			CMD_GET_TASKDETAILS_RSP = new ProtoID(21558, typeof(GetRoleTaskDetailsRsp), "CMD_GET_TASKDETAILS_RSP", false, true); 
			CMD_GET_ACHIEVEDETAILS_RSP = new ProtoID(21560, typeof(GetRoleAchieveDetailsRsp), "CMD_GET_ACHIEVEDETAILS_RSP", false, true); 
			CMD_GET_SIGNINDETAILS_RSP = new ProtoID(21562, typeof(GetRoleSigninDetailsRsp), "CMD_GET_SIGNINDETAILS_RSP", false, true); 
			CMD_GET_LEVELGRADEDETAILS_RSP = new ProtoID(21564, typeof(GetRoleLevelGradeDetailsRsp), "CMD_GET_LEVELGRADEDETAILS_RSP", false, true); 
			CMD_GET_VIPGRADEDETAILS_RSP = new ProtoID(21566, typeof(GetRoleVipGradeDetailsRsp), "CMD_GET_VIPGRADEDETAILS_RSP", false, true); 
			CMD_GET_COMPETITIONDETAILS_RSP = new ProtoID(21570, typeof(GetRoleCompetitionDetailsRsp), "CMD_GET_COMPETITIONDETAILS_RSP", false, true); 
			CMD_GET_REALTIMELOGIN_RSP = new ProtoID(21572, typeof(GetRealTimeLoginCountRsp), "CMD_GET_REALTIMELOGIN_RSP", false, true); 
			CMD_GET_REALTIMERCINFO_RSP = new ProtoID(21574, typeof(GetRealTimeRCInfoRsp), "CMD_GET_REALTIMERCINFO_RSP", false, true); 
			CMD_GET_MAKEDETAIL_RSP = new ProtoID(21576, typeof(GetRoleMakeDetailsRsp), "CMD_GET_MAKEDETAIL_RSP", false, true); 
			CMD_GET_DYEDETAIL_RSP = new ProtoID(21578, typeof(GetRoleDyeDetailsRsp), "CMD_GET_DYEDETAIL_RSP", false, true); 
			CMD_GET_LOGINDETAIL_RSP = new ProtoID(21580, typeof(GetRoleLoginDetailsRsp), "CMD_GET_LOGINDETAIL_RSP", false, true); 
			CMD_GET_ROLEACTIVITYEXCHANGE_RSP = new ProtoID(21583, typeof(GetRoleActivityExchangeDetailsRsp), "CMD_GET_ROLEACTIVITYEXCHANGE_RSP", false, true); 
			CMD_GET_MALLPURCHASEDETAIL_RSP = new ProtoID(21585, typeof(GetMallConsumeDetailsRsp), "CMD_GET_MALLPURCHASEDETAIL_RSP", false, true); 
			CMD_STATISTICS_GET_PASSLEVELDETAIL_RSP = new ProtoID(21597, typeof(GetScenarioLevelDetailsRsp), "CMD_STATISTICS_GET_PASSLEVELDETAIL_RSP", false, true); 
			// 22017 = 86*256 + 1 through 22052 = 86*256 + 36. The BOYFRIEND entries and the two
			// MINI_GET entries share module 86. 22039 is unassigned.
			CMD_BOYFRIEND_SENDGIFT_REQ = new ProtoID(22017, typeof(SendGiftReq), "CMD_BOYFRIEND_SENDGIFT_REQ", true, true); 
			CMD_BOYFRIEND_SENDGIFT_RSP = new ProtoID(22018, typeof(SendGiftRsp), "CMD_BOYFRIEND_SENDGIFT_RSP", false, true); 
			CMD_BOYFRIEND_BUYSENDGIFTCOUNT_REQ = new ProtoID(22019, typeof(BuySendGiftCountReq), "CMD_BOYFRIEND_BUYSENDGIFTCOUNT_REQ", true, true); 
			CMD_BOYFRIEND_BUYSENDGIFTCOUNT_RSP = new ProtoID(22020, typeof(BuySendGiftCountRsp), "CMD_BOYFRIEND_BUYSENDGIFTCOUNT_RSP", false, true); 
			CMD_BOYFRIEND_PAYUNLOCKMAP_REQ = new ProtoID(22021, typeof(PayUnlockMapReq), "CMD_BOYFRIEND_PAYUNLOCKMAP_REQ", true, true); 
			CMD_BOYFRIEND_PAYUNLOCKMAP_RSP = new ProtoID(22022, typeof(PayUnlockMapRsp), "CMD_BOYFRIEND_PAYUNLOCKMAP_RSP", false, true); 
			CMD_BOYFRIEND_BUYDATINGCOUNT_REQ = new ProtoID(22023, typeof(BuyDatingCountReq), "CMD_BOYFRIEND_BUYDATINGCOUNT_REQ", true, true); 
			CMD_BOYFRIEND_BUYDATINGCOUNT_RSP = new ProtoID(22024, typeof(BuyDatingCountRsp), "CMD_BOYFRIEND_BUYDATINGCOUNT_RSP", false, true); 
			CMD_BOYFRIEND_GETDATINGREWARD_REQ = new ProtoID(22025, typeof(GetDatingRewardReq), "CMD_BOYFRIEND_GETDATINGREWARD_REQ", true, true); 
			CMD_BOYFRIEND_GETDATINGREWARD_RSP = new ProtoID(22026, typeof(GetDatingRewardRsp), "CMD_BOYFRIEND_GETDATINGREWARD_RSP", false, true); 
			CMD_BOYFRIEND_INFO_REQ = new ProtoID(22027, typeof(BoyFriendInfoReq), "CMD_BOYFRIEND_INFO_REQ", true, true); 
			CMD_BOYFRIEND_INFO_RSP = new ProtoID(22028, typeof(BoyFriendInfoRsp), "CMD_BOYFRIEND_INFO_RSP", false, true); 
			CMD_BOYFRIEND_INFOUPDATE_NTF = new ProtoID(22029, typeof(BoyFriendInfoUpdateNtf), "CMD_BOYFRIEND_INFOUPDATE_NTF", false, true); 
			CMD_BOYFRIEND_FAVORDEGREEUPDATE_NTF = new ProtoID(22030, typeof(FavorDegreeUpdataNtf), "CMD_BOYFRIEND_FAVORDEGREEUPDATE_NTF", false, true); 
			CMD_BOYFRIEND_SELECT_REQ = new ProtoID(22031, typeof(SelectBoyFriendReq), "CMD_BOYFRIEND_SELECT_REQ", true, true); 
			CMD_BOYFRIEND_PAYUNLOCK_REQ = new ProtoID(22032, typeof(PayUnlockBoyFriendReq), "CMD_BOYFRIEND_PAYUNLOCK_REQ", true, true); 
			CMD_BOYFRIEND_PAYUNLOCK_RSP = new ProtoID(22033, typeof(PayUnlockBoyFriendRsp), "CMD_BOYFRIEND_PAYUNLOCK_RSP", false, true); 
			CMD_BOYFRIEND_ENTERDATINGMAP_REQ = new ProtoID(22034, typeof(EnterDatingMapReq), "CMD_BOYFRIEND_ENTERDATINGMAP_REQ", true, true); 
			CMD_BOYFRIEND_ENTERDATINGMAP_RSP = new ProtoID(22035, typeof(EnterDatingMapRsp), "CMD_BOYFRIEND_ENTERDATINGMAP_RSP", false, true); 
			CMD_BOYFRIEND_EXITDATINGSCENARIO_REQ = new ProtoID(22036, typeof(ExitDatingScenarioReq), "CMD_BOYFRIEND_EXITDATINGSCENARIO_REQ", true, true); 
			CMD_BOYFRIEND_EXITDATINGSCENARIO_RSP = new ProtoID(22037, typeof(ExitDatingScenarioRsp), "CMD_BOYFRIEND_EXITDATINGSCENARIO_RSP", false, true); 
			CMD_BOYFRIEND_UNLOCK_NTF = new ProtoID(22038, typeof(BoyFriendUnlockNtf), "CMD_BOYFRIEND_UNLOCK_NTF", false, true); 
			CMD_BOYFRIEND_UPDATELOVENOTE_NTF = new ProtoID(22040, typeof(UpdateLoveNoteNtf), "CMD_BOYFRIEND_UPDATELOVENOTE_NTF", false, true); 
			CMD_BOYFRIEND_WORK_REQ = new ProtoID(22041, typeof(BoyFriendWorkReq), "CMD_BOYFRIEND_WORK_REQ", true, true); 
			CMD_BOYFRIEND_WORK_RSP = new ProtoID(22042, typeof(BoyFriendWorkRsp), "CMD_BOYFRIEND_WORK_RSP", false, true); 
			CMD_BOYFRIEND_WORKUPDATE_NTF = new ProtoID(22043, typeof(BoyFriendWorkUpdateNtf), "CMD_BOYFRIEND_WORKUPDATE_NTF", false, true); 
			CMD_BOYFRIEND_DRAWINCOME_REQ = new ProtoID(22044, typeof(DrawIncomeReq), "CMD_BOYFRIEND_DRAWINCOME_REQ", true, true); 
			CMD_BOYFRIEND_DRAWINCOME_RSP = new ProtoID(22045, typeof(DrawIncomeRsp), "CMD_BOYFRIEND_DRAWINCOME_RSP", false, true); 
			CMD_BOYFRIEND_MINIGAMERSLT_REQ = new ProtoID(22046, typeof(MiniGameRsltReq), "CMD_BOYFRIEND_MINIGAMERSLT_REQ", true, true); 
			CMD_BOYFRIEND_MINIGAMERSLT_RSP = new ProtoID(22047, typeof(MiniGameRsltRsp), "CMD_BOYFRIEND_MINIGAMERSLT_RSP", false, true); 
			CMD_BOYFRIEND_PAYPASSMINIGAME_REQ = new ProtoID(22048, typeof(PayPassMiniGameReq), "CMD_BOYFRIEND_PAYPASSMINIGAME_REQ", true, true); 
			CMD_BOYFRIEND_WORKSPEED_REQ = new ProtoID(22049, typeof(BoyFriendWorkSpeedReq), "CMD_BOYFRIEND_WORKSPEED_REQ", true, true); 
			CMD_BOYFRIEND_WORKSPEED_RSP = new ProtoID(22050, typeof(BoyFriendWorkSpeedRsp), "CMD_BOYFRIEND_WORKSPEED_RSP", false, true); 
			CMD_MINI_GET_REQ = new ProtoID(22051, typeof(GetMiniLeaderboardReq), "CMD_MINI_GET_REQ", true, true); 
			CMD_MINI_GET_RSP = new ProtoID(22052, typeof(GetMiniLeaderboardRsp), "CMD_MINI_GET_RSP", false, true); 
			// 22529 = 88*256 + 1 through 22586 = 88*256 + 58, all module 88. 22540, 22557, 22561,
			// 22576 and 22577 are unassigned.
			CMD_ACTIVITY_LIST_REQ = new ProtoID(22529, typeof(ActivityListReq), "CMD_ACTIVITY_LIST_REQ", true, true); 
			CMD_ACTIVITY_LIST_RSP = new ProtoID(22530, typeof(ActivityListRsp), "CMD_ACTIVITY_LIST_RSP", false, true); 
			CMD_ACTIVITY_DETAIL_REQ = new ProtoID(22531, typeof(ActivityDetailReq), "CMD_ACTIVITY_DETAIL_REQ", true, true); 
			CMD_ACTIVITY_SEVENDAYLOGIN_DETAIL_NTF = new ProtoID(22532, typeof(SevenDayLoginDetailNtf), "CMD_ACTIVITY_SEVENDAYLOGIN_DETAIL_NTF", false, true); 
			CMD_ACTIVITY_PUTREWARD_REQ = new ProtoID(22533, typeof(ActivityPutRewardReq), "CMD_ACTIVITY_PUTREWARD_REQ", true, true); 
			CMD_ACTIVITY_PUTREWARD_RSP = new ProtoID(22534, typeof(ActivityPutRewardRsp), "CMD_ACTIVITY_PUTREWARD_RSP", false, true); 
			CMD_ACTIVITY_GRADEUP_DETAIL_NTF = new ProtoID(22535, typeof(ActivityGradeUpDetailNtf), "CMD_ACTIVITY_GRADEUP_DETAIL_NTF", false, true); 
			CMD_ACTIVITY_LEVELREWARD_DETAIL_NTF = new ProtoID(22536, typeof(LevelRewardDetailNtf), "CMD_ACTIVITY_LEVELREWARD_DETAIL_NTF", false, true); 
			CMD_ACTIVITY_VIP_DETAIL_NTF = new ProtoID(22537, typeof(ActivityVipDetailNtf), "CMD_ACTIVITY_VIP_DETAIL_NTF", false, true); 
			CMD_ACTIVITY_FIRSTRECHARGEINFO_REQ = new ProtoID(22538, typeof(ActivityFirstRechargeInfoReq), "CMD_ACTIVITY_FIRSTRECHARGEINFO_REQ", true, true); 
			CMD_ACTIVITY_FIRSTRECHARGEINFO_RSP = new ProtoID(22539, typeof(ActivityFirstRechargeInfoRsp), "CMD_ACTIVITY_FIRSTRECHARGEINFO_RSP", false, true); 
			CMD_ACTIVITY_FIRSTRECHARGE_GIFT_REQ = new ProtoID(22541, typeof(ActivityFirstRechargeGiftReq), "CMD_ACTIVITY_FIRSTRECHARGE_GIFT_REQ", true, true); 
			CMD_ACTIVITY_FIRSTRECHARGE_GIFT_RSP = new ProtoID(22542, typeof(ActivityFirstRechargeGiftRsp), "CMD_ACTIVITY_FIRSTRECHARGE_GIFT_RSP", false, true); 
			CMD_ACTIVITY_ACCRECHARGEINFO_REQ = new ProtoID(22543, typeof(ActivityAccRechargeInfoReq), "CMD_ACTIVITY_ACCRECHARGEINFO_REQ", true, true); 
			CMD_ACTIVITY_ACCRECHARGEINFO_RSP = new ProtoID(22544, typeof(ActivityAccRechargeInfoRsp), "CMD_ACTIVITY_ACCRECHARGEINFO_RSP", false, true); 
			CMD_ACTIVITY_ACCRECHARGE_GIFT_REQ = new ProtoID(22545, typeof(ActivityAccRechargeGiftReq), "CMD_ACTIVITY_ACCRECHARGE_GIFT_REQ", true, true); 
			CMD_ACTIVITY_ACCRECHARGE_GIFT_RSP = new ProtoID(22546, typeof(ActivityAccRechargeGiftRsp), "CMD_ACTIVITY_ACCRECHARGE_GIFT_RSP", false, true); 
			CMD_ACTIVITY_ACCCONSUMEINFO_REQ = new ProtoID(22547, typeof(ActivityAccConsumeInfoReq), "CMD_ACTIVITY_ACCCONSUMEINFO_REQ", true, true); 
			CMD_ACTIVITY_ACCCONSUMEINFO_RSP = new ProtoID(22548, typeof(ActivityAccConsumeInfoRsp), "CMD_ACTIVITY_ACCCONSUMEINFO_RSP", false, true); 
			CMD_ACTIVITY_ACCCONSUME_GIFT_REQ = new ProtoID(22549, typeof(ActivityAccConsumeGiftReq), "CMD_ACTIVITY_ACCCONSUME_GIFT_REQ", true, true); 
			CMD_ACTIVITY_ACCCONSUME_GIFT_RSP = new ProtoID(22550, typeof(ActivityAccConsumeGiftRsp), "CMD_ACTIVITY_ACCCONSUME_GIFT_RSP", false, true); 
			CMD_ACTIVITY_PLUTUSCATINFO_REQ = new ProtoID(22551, typeof(ActivityPlutusCatInfoReq), "CMD_ACTIVITY_PLUTUSCATINFO_REQ", true, true); 
			CMD_ACTIVITY_PLUTUSCATINFO_RSP = new ProtoID(22552, typeof(ActivityPlutusCatInfoRsp), "CMD_ACTIVITY_PLUTUSCATINFO_RSP", false, true); 
			CMD_ACTIVITY_PLUTUSCATGIFT_REQ = new ProtoID(22553, typeof(ActivityPlutusCatGiftReq), "CMD_ACTIVITY_PLUTUSCATGIFT_REQ", true, true); 
			CMD_ACTIVITY_PLUTUSCATGIFT_RSP = new ProtoID(22554, typeof(ActivityPlutusCatGiftRsp), "CMD_ACTIVITY_PLUTUSCATGIFT_RSP", false, true); 
			CMD_ACTIVITY_PLUTUSCATLIST_REQ = new ProtoID(22555, typeof(ActivityPlutusCatPostListReq), "CMD_ACTIVITY_PLUTUSCATLIST_REQ", true, true); 
			CMD_ACTIVITY_PLUTUSCATLIST_RSP = new ProtoID(22556, typeof(ActivityPlutusCatPostListRsp), "CMD_ACTIVITY_PLUTUSCATLIST_RSP", false, true); 
			CMD_ACTIVITY_MONTHCARDINFO_RSP = new ProtoID(22558, typeof(ActivityMonthCardInfoRsp), "CMD_ACTIVITY_MONTHCARDINFO_RSP", false, true); 
			CMD_ACTIVITY_MONTHCARDGIFT_REQ = new ProtoID(22559, typeof(ActivityMonthCardGiftReq), "CMD_ACTIVITY_MONTHCARDGIFT_REQ", true, true); 
			CMD_ACTIVITY_MONTHCARDGIFT_RSP = new ProtoID(22560, typeof(ActivityMonthCardGiftRsp), "CMD_ACTIVITY_MONTHCARDGIFT_RSP", false, true); 
			CMD_ACTIVITY_REDPACKETINFO_RSP = new ProtoID(22562, typeof(ActivityRedPacketInfoRsp), "CMD_ACTIVITY_REDPACKETINFO_RSP", false, true); 
			CMD_ACTIVITY_REDPACKETOP_REQ = new ProtoID(22563, typeof(ActivityRedPacketOpReq), "CMD_ACTIVITY_REDPACKETOP_REQ", true, true); 
			CMD_ACTIVITY_LEVELFALLEXCHANGE_RSP = new ProtoID(22564, typeof(ActivityLevelFallExchangeInfoRsp), "CMD_ACTIVITY_LEVELFALLEXCHANGE_RSP", true, true); 
			CMD_ACTIVITY_SELECTCLOTHES_INFO_RSP = new ProtoID(22565, typeof(ActivitySelectClothesInfoRsp), "CMD_ACTIVITY_SELECTCLOTHES_INFO_RSP", false, true); 
			CMD_ACTIVITY_SELECTCLOTHES_BUYCOUNT_REQ = new ProtoID(22566, typeof(SelectClothesBuySelectCountReq), "CMD_ACTIVITY_SELECTCLOTHES_BUYCOUNT_REQ", true, true); 
			CMD_ACTIVITY_SELECTCLOTHES_BUYCOUNT_RSP = new ProtoID(22567, typeof(SelectClothesBuySelectCountRsp), "CMD_ACTIVITY_SELECTCLOTHES_BUYCOUNT_RSP", false, true); 
			CMD_ACTIVITY_SELECTCLOTHES_EXCHANGE_REQ = new ProtoID(22568, typeof(SelectClothesExchangeReq), "CMD_ACTIVITY_SELECTCLOTHES_EXCHANGE_REQ", true, true); 
			CMD_ACTIVITY_SELECTCLOTHES_EXCHANGE_RSP = new ProtoID(22569, typeof(SelectClothesExchangeRsp), "CMD_ACTIVITY_SELECTCLOTHES_EXCHANGE_RSP", false, true); 
			CMD_ACTIVITY_SELECTCLOTHES_REWARD_RSP = new ProtoID(22570, typeof(ActivitySelectClothesRewardRsp), "CMD_ACTIVITY_SELECTCLOTHES_REWARD_RSP", false, true); 
			CMD_ACTIVITY_CLICK_BTN_REQ = new ProtoID(22571, typeof(ActivityClickBtnReq), "CMD_ACTIVITY_CLICK_BTN_REQ", true, true); 
			CMD_ACTIVITY_CLICK_BTN_RSP = new ProtoID(22572, typeof(ActivityClickBtnRsp), "CMD_ACTIVITY_CLICK_BTN_RSP", false, true); 
			CMD_ACTIVITY_DAILYPAY_DETAIL_NTF = new ProtoID(22573, typeof(DailyPayDetailNtf), "CMD_ACTIVITY_DAILYPAY_DETAIL_NTF", false, true); 
			CMD_ACTIVITY_TREASUREBOXDISCOUNT_CLICK_REQ = new ProtoID(22574, typeof(ActivityClickTreasureBoxDiscountReq), "CMD_ACTIVITY_TREASUREBOXDISCOUNT_CLICK_REQ", true, true); 
			CMD_ACTIVITY_FBINVITEDETAIL_NTF = new ProtoID(22575, typeof(FacebookInviteDetailNtf), "CMD_ACTIVITY_FBINVITEDETAIL_NTF", false, true); 
			CMD_ACTIVITY_FULLSERVER_INFO_RSP = new ProtoID(22578, typeof(ActivityFullServerInfoRsp), "CMD_ACTIVITY_FULLSERVER_INFO_RSP", false, true); 
			CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_REQ = new ProtoID(22579, typeof(ActivityDrawFullServerAwardReq), "CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_REQ", true, true); 
			CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_RSP = new ProtoID(22580, typeof(ActivityDrawFullServerAwardRsp), "CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_RSP", false, true); 
			CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_CAND_DRAW_NTF = new ProtoID(22581, typeof(ActivityFullServerAwardCanDrawNtf), "CMD_ACTIVITY_DRAW_FULLSERVER_AWARD_CAND_DRAW_NTF", false, true); 
			CMD_ACTIVITY_DRAW_FULLSERVER_REACH_INFO_REQ = new ProtoID(22582, typeof(ActivityFullServerReachInfoReq), "CMD_ACTIVITY_DRAW_FULLSERVER_REACH_INFO_REQ", true, true); 
			CMD_ACTIVITY_DRAW_FULLSERVER_REACH_INFO_RSP = new ProtoID(22583, typeof(ActivityFullServerReachInfoRsp), "CMD_ACTIVITY_DRAW_FULLSERVER_REACH_INFO_RSP", false, true); 
			CMD_ACTIVITY_RANDOM_GIFT_BAG_INFO_RSP = new ProtoID(22584, typeof(ActivityRandomGiftBagInfoRsp), "CMD_ACTIVITY_RANDOM_GIFT_BAG_INFO_RSP", false, true); 
			CMD_ACTIVITY_BUY_RANDOM_GIFT_BAG_REQ = new ProtoID(22585, typeof(ActivityBuyRandomGiftBagReq), "CMD_ACTIVITY_BUY_RANDOM_GIFT_BAG_REQ", true, true); 
			CMD_ACTIVITY_BUY_RANDOM_GIFT_BAG_RSP = new ProtoID(22586, typeof(ActivityBuyRandomGiftBagRsp), "CMD_ACTIVITY_BUY_RANDOM_GIFT_BAG_RSP", false, true); 
			// 23297 = 91*256 + 1 through 23307 = 91*256 + 11, with no gaps. The SIGNIN, NEWDAY and
			// share-reward entries share module 91.
			CMD_SIGNIN_DRAWREWARD_REQ = new ProtoID(23297, typeof(DrawSignInRewardReq), "CMD_SIGNIN_DRAWREWARD_REQ", true, true); 
			CMD_SIGNIN_DRAWREWARD_RSP = new ProtoID(23298, typeof(DrawSignInRewardRsp), "CMD_SIGNIN_DRAWREWARD_RSP", false, true); 
			CMD_SIGNIN_GETREWARDINFO_REQ = new ProtoID(23299, typeof(GetSignInRewardInfoReq), "CMD_SIGNIN_GETREWARDINFO_REQ", true, true); 
			CMD_SIGNIN_GETREWARDINFO_RSP = new ProtoID(23300, typeof(GetSignInRewardInfoRsp), "CMD_SIGNIN_GETREWARDINFO_RSP", false, true); 
			CMD_SIGNIN_BOXUNLOCK_NTF = new ProtoID(23301, typeof(SignInBoxUnlockNtf), "CMD_SIGNIN_BOXUNLOCK_NTF", false, true); 
			CMD_NEWDAY_NTF = new ProtoID(23302, typeof(NewDayNtf), "CMD_NEWDAY_NTF", false, true); 
			CMD_GET_SHARE_REWARD_INFO_REQ = new ProtoID(23303, typeof(GetShareRewardInfoReq), "CMD_GET_SHARE_REWARD_INFO_REQ", true, true); 
			CMD_GET_SHARE_REWARD_INFO_RSP = new ProtoID(23304, typeof(GetShareRewardInfoRsp), "CMD_GET_SHARE_REWARD_INFO_RSP", false, true); 
			CMD_GET_TODAY_SHARE_REWARD_REQ = new ProtoID(23305, typeof(GetTodayShareRewardReq), "CMD_GET_TODAY_SHARE_REWARD_REQ", true, true); 
			CMD_GET_TODAY_SHARE_REWARD_RSP = new ProtoID(23306, typeof(GetTodayShareRewardRsp), "CMD_GET_TODAY_SHARE_REWARD_RSP", false, true); 
			CMD_RECORD_SHARE_REWARD_TIMES_REQ = new ProtoID(23307, typeof(RecordShareRewardTimesReq), "CMD_RECORD_SHARE_REWARD_TIMES_REQ", true, true); 
			// 23553 = 92*256 + 1 through 23557, all module 92.
			CMD_QUEST_LIST_REQ = new ProtoID(23553, typeof(QuestListReq), "CMD_QUEST_LIST_REQ", true, true); 
			CMD_QUEST_LIST_RSP = new ProtoID(23554, typeof(QuestListRsp), "CMD_QUEST_LIST_RSP", false, true); 
			// The body type is QuestUpdateNtf, so lookups by that type return this LIST entry.
			CMD_QUEST_LIST_NTF = new ProtoID(23555, typeof(QuestUpdateNtf), "CMD_QUEST_LIST_NTF", false, true); 
			CMD_QUEST_PUTREWARD_REQ = new ProtoID(23556, typeof(QuestPutRewardReq), "CMD_QUEST_PUTREWARD_REQ", true, true); 
			CMD_QUEST_PUTREWARD_RSP = new ProtoID(23557, typeof(QuestPutRewardRsp), "CMD_QUEST_PUTREWARD_RSP", false, true); 
			// 23809 = 93*256 + 1 through 23830 = 93*256 + 22, all module 93. 23827 and 23828 are
			// unassigned.
			CMD_MANUFACTURE_INFO_REQ = new ProtoID(23809, typeof(ManufactureInfoReq), "CMD_MANUFACTURE_INFO_REQ", true, true); 
			CMD_MANUFACTURE_INFO_RSP = new ProtoID(23810, typeof(ManufactureInfoRsp), "CMD_MANUFACTURE_INFO_RSP", false, true); 
			CMD_MANUFACTURE_MAKEDRESS_REQ = new ProtoID(23811, typeof(ManufactureMakeDressReq), "CMD_MANUFACTURE_MAKEDRESS_REQ", true, true); 
			CMD_MANUFACTURE_MAKEDRESS_RSP = new ProtoID(23812, typeof(ManufactureMakeDressRsp), "CMD_MANUFACTURE_MAKEDRESS_RSP", false, true); 
			CMD_MANUFACTURE_DYEDRESS_REQ = new ProtoID(23813, typeof(ManufactureDyeDressReq), "CMD_MANUFACTURE_DYEDRESS_REQ", true, true); 
			CMD_MANUFACTURE_DYEDRESS_RSP = new ProtoID(23814, typeof(ManufactureDyeDressRsp), "CMD_MANUFACTURE_DYEDRESS_RSP", false, true); 
			CMD_MANUFACTURE_EVOLVEDRESS_REQ = new ProtoID(23815, typeof(ManufactureEvolveDressReq), "CMD_MANUFACTURE_EVOLVEDRESS_REQ", true, true); 
			CMD_MANUFACTURE_EVOLVEDRESS_RSP = new ProtoID(23816, typeof(ManufactureEvolveDressRsp), "CMD_MANUFACTURE_EVOLVEDRESS_RSP", false, true); 
			CMD_MANUFACTURE_DRESSEFFECTS_REQ = new ProtoID(23817, typeof(ManufactureDressEffectsReq), "CMD_MANUFACTURE_DRESSEFFECTS_REQ", true, true); 
			CMD_MANUFACTURE_DRESSEFFECTS_RSP = new ProtoID(23818, typeof(ManufactureDressEffectsRsp), "CMD_MANUFACTURE_DRESSEFFECTS_RSP", false, true); 
			CMD_MANUFACTURE_COMPOUNDCRYSTAL_REQ = new ProtoID(23819, typeof(ManufactureCompoundCrystalReq), "CMD_MANUFACTURE_COMPOUNDCRYSTAL_REQ", true, true); 
			CMD_MANUFACTURE_COMPOUNDCRYSTAL_RSP = new ProtoID(23820, typeof(ManufactureCompoundCrystalRsp), "CMD_MANUFACTURE_COMPOUNDCRYSTAL_RSP", false, true); 
			CMD_MANUFACTURE_INFOUPDATE_NTF = new ProtoID(23821, typeof(ManufactureInfoUpdateNtf), "CMD_MANUFACTURE_INFOUPDATE_NTF", false, true); 
			CMD_MANUFACTURE_SUBFUNCTIONUNLOCK_NTF = new ProtoID(23822, typeof(ManufactureSubFunctionUnlockNtf), "CMD_MANUFACTURE_SUBFUNCTIONUNLOCK_NTF", false, true); 
			CMD_MANUFACTURE_SELECTADDITIONPOSITION_REQ = new ProtoID(23823, typeof(ManufactureSelectAdditionPositionReq), "CMD_MANUFACTURE_SELECTADDITIONPOSITION_REQ", true, true); 
			CMD_MANUFACTURE_SELECTADDITIONPOSITION_RSP = new ProtoID(23824, typeof(ManufactureSelectAdditionPositionRsp), "CMD_MANUFACTURE_SELECTADDITIONPOSITION_RSP", false, true); 
			CMD_MANUFACTURE_ITEMSUCCESSRATE_REQ = new ProtoID(23825, typeof(ManufatureItemSuccessRateReq), "CMD_MANUFACTURE_ITEMSUCCESSRATE_REQ", true, true); 
			CMD_MANUFACTURE_ITEMSUCCESSRATE_RSP = new ProtoID(23826, typeof(ManufatureItemSuccessRateRsp), "CMD_MANUFACTURE_ITEMSUCCESSRATE_RSP", false, true); 
			CMD_MANUFACTURE_BUY_WISHING_REQ = new ProtoID(23829, typeof(ManufactureBuyWishingReq), "CMD_MANUFACTURE_BUY_WISHING_REQ", true, true); 
			CMD_MANUFACTURE_BUY_WISHING_RSP = new ProtoID(23830, typeof(ManufactureBuyWishingRsp), "CMD_MANUFACTURE_BUY_WISHING_RSP", false, true); 
			// 24065 = 94*256 + 1 through 24074, all module 94.
			CMD_TREASUREBOX_COMPOUNDCLOVE_REQ = new ProtoID(24065, typeof(TreasureBoxCompoundCloveReq), "CMD_TREASUREBOX_COMPOUNDCLOVE_REQ", true, true); 
			CMD_TREASUREBOX_COMPOUNDCLOVE_RSP = new ProtoID(24066, typeof(TreasureBoxCompoundCloveRsp), "CMD_TREASUREBOX_COMPOUNDCLOVE_RSP", false, true); 
			CMD_TREASUREBOX_LUCKYDRAW_REQ = new ProtoID(24067, typeof(TreasureBoxLuckyDrawReq), "CMD_TREASUREBOX_LUCKYDRAW_REQ", true, true); 
			CMD_TREASUREBOX_LUCKYDRAW_RSP = new ProtoID(24068, typeof(TreasureBoxLuckyDrawRsp), "CMD_TREASUREBOX_LUCKYDRAW_RSP", false, true); 
			CMD_TREASUREBOX_EXCHANGE_REQ = new ProtoID(24069, typeof(TreasureBoxExchangeReq), "CMD_TREASUREBOX_EXCHANGE_REQ", true, true); 
			CMD_TREASUREBOX_EXCHANGE_RSP = new ProtoID(24070, typeof(TreasureBoxExchangeRsp), "CMD_TREASUREBOX_EXCHANGE_RSP", false, true); 
			CMD_TREASUREBOX_INFO_REQ = new ProtoID(24071, typeof(TreasureBoxInfoReq), "CMD_TREASUREBOX_INFO_REQ", true, true); 
			CMD_TREASUREBOX_INFO_RSP = new ProtoID(24072, typeof(TreasureBoxInfoRsp), "CMD_TREASUREBOX_INFO_RSP", false, true); 
			CMD_TREASUREBOX_MALLLIST_REQ = new ProtoID(24073, typeof(TreasureBoxMallListReq), "CMD_TREASUREBOX_MALLLIST_REQ", true, true); 
			CMD_TREASUREBOX_MALLLIST_RSP = new ProtoID(24074, typeof(TreasureBoxMallListRsp), "CMD_TREASUREBOX_MALLLIST_RSP", false, true); 
			// 24321 = 95*256 + 1 through 24347 = 95*256 + 27, all module 95. 24343 is unassigned.
			CMD_SELECTIONCOMPETITION_GIVEPRAISE_REQ = new ProtoID(24321, typeof(GivePraiseReq), "CMD_SELECTIONCOMPETITION_GIVEPRAISE_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_GIVEPRAISE_RSP = new ProtoID(24322, typeof(GivePraiseRsp), "CMD_SELECTIONCOMPETITION_GIVEPRAISE_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_SENDFLOWER_REQ = new ProtoID(24323, typeof(SendFlowerReq), "CMD_SELECTIONCOMPETITION_SENDFLOWER_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_SENDFLOWER_RSP = new ProtoID(24324, typeof(SendFlowerRsp), "CMD_SELECTIONCOMPETITION_SENDFLOWER_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_SEARCHPLAYER_REQ = new ProtoID(24325, typeof(SearchPlayerInSelelectionReq), "CMD_SELECTIONCOMPETITION_SEARCHPLAYER_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_SEARCHPLAYER_RSP = new ProtoID(24326, typeof(SearchPlayerInSelelectionRsp), "CMD_SELECTIONCOMPETITION_SEARCHPLAYER_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_GETPRAISEREWARD_REQ = new ProtoID(24327, typeof(GetTenPraiseRewardReq), "CMD_SELECTIONCOMPETITION_GETPRAISEREWARD_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_GETPRAISEREWARD_RSP = new ProtoID(24328, typeof(GetTenPraiseRewardRsp), "CMD_SELECTIONCOMPETITION_GETPRAISEREWARD_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_GETACHIEVEMENT_REQ = new ProtoID(24329, typeof(GetSelectionAchievementReq), "CMD_SELECTIONCOMPETITION_GETACHIEVEMENT_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_GETACHIEVEMENT_RSP = new ProtoID(24330, typeof(GetSelectionAchievementRsp), "CMD_SELECTIONCOMPETITION_GETACHIEVEMENT_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_BUYFLOWER_REQ = new ProtoID(24331, typeof(BuyFlowerReq), "CMD_SELECTIONCOMPETITION_BUYFLOWER_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_BUYFLOWER_RSP = new ProtoID(24332, typeof(BuyFlowerRsp), "CMD_SELECTIONCOMPETITION_BUYFLOWER_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_EXCHANGEGOODS_REQ = new ProtoID(24333, typeof(SelectionExchangeGoodsReq), "CMD_SELECTIONCOMPETITION_EXCHANGEGOODS_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_EXCHANGEGOODS_RSP = new ProtoID(24334, typeof(SelectionExchangeGoodsRsp), "CMD_SELECTIONCOMPETITION_EXCHANGEGOODS_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_INFO_REQ = new ProtoID(24335, typeof(GetSelectionNecessaryInfoReq), "CMD_SELECTIONCOMPETITION_INFO_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_INFO_RSP = new ProtoID(24336, typeof(GetSelectionNecessaryInfoRsp), "CMD_SELECTIONCOMPETITION_INFO_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_RANDOMTHREEPLAYER_REQ = new ProtoID(24337, typeof(GetThreeRandomPlayerReq), "CMD_SELECTIONCOMPETITION_RANDOMTHREEPLAYER_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_RANDOMTHREEPLAYER_RSP = new ProtoID(24338, typeof(GetThreeRandomPlayerRsp), "CMD_SELECTIONCOMPETITION_RANDOMTHREEPLAYER_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_GETEQUIPSCORE_REQ = new ProtoID(24339, typeof(GetEquipsScoreReq), "CMD_SELECTIONCOMPETITION_GETEQUIPSCORE_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_GETEQUIPSCORE_RSP = new ProtoID(24340, typeof(GetEquipsScoreRsp), "CMD_SELECTIONCOMPETITION_GETEQUIPSCORE_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_GETFLOWERS_REQ = new ProtoID(24341, typeof(GetSelectionFlowersReq), "CMD_SELECTIONCOMPETITION_GETFLOWERS_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_GETFLOWERS_RSP = new ProtoID(24342, typeof(GetSelectionFlowersRsp), "CMD_SELECTIONCOMPETITION_GETFLOWERS_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_READINVITATION_REQ = new ProtoID(24344, typeof(ReadInvitationReq), "CMD_SELECTIONCOMPETITION_READINVITATION_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_READINVITATION_RSP = new ProtoID(24345, typeof(ReadInvitationRsp), "CMD_SELECTIONCOMPETITION_READINVITATION_RSP", false, true); 
			CMD_SELECTIONCOMPETITION_GETTOPTHREEANDSELFRANK_REQ = new ProtoID(24346, typeof(GetTopThreeAndSelfRankReq), "CMD_SELECTIONCOMPETITION_GETTOPTHREEANDSELFRANK_REQ", true, true); 
			CMD_SELECTIONCOMPETITION_GETTOPTHREEANDSELFRANK_RSP = new ProtoID(24347, typeof(GetTopThreeAndSelfRankRsp), "CMD_SELECTIONCOMPETITION_GETTOPTHREEANDSELFRANK_RSP", false, true); 
			// 24577 = 96*256 + 1, so this pair is module 96.
			CMD_EXPANDVALUE_PURCHASE_REQ = new ProtoID(24577, typeof(ExpandValuePurchaseReq), "CMD_EXPANDVALUE_PURCHASE_REQ", true, true); 
			CMD_EXPANDVALUE_PURCHASE_RSP = new ProtoID(24578, typeof(ExpandValuePurchaseRsp), "CMD_EXPANDVALUE_PURCHASE_RSP", false, true); 
			// 24833 = 97*256 + 1, so this entry is module 97.
			CMD_SYSTEMUNLOCK_UNLOCK_NTF = new ProtoID(24833, typeof(SystemUnlockNtf), "CMD_SYSTEMUNLOCK_UNLOCK_NTF", false, true); 
			// 25090 = 98*256 + 2, with 25092 and 25096 following, all module 98. These three
			// entries pass false for client send.
			CMD_PUSH_RSP = new ProtoID(25090, typeof(PushRsp), "CMD_PUSH_RSP", false, true); 
			CMD_PUSH_SWITHTIMING_RSP = new ProtoID(25092, typeof(SwitchTimingPushRsp), "CMD_PUSH_SWITHTIMING_RSP", false, true); 
			CMD_PUSH_LOSEPLAYER_RSP = new ProtoID(25096, typeof(PushToLoseUserRsp), "CMD_PUSH_LOSEPLAYER_RSP", false, true); 
			// 25345 = 99*256 + 1, so this entry is module 99.
			CMD_PUSHPROXY_SAVECHANNELID_REQ = new ProtoID(25345, typeof(SavePlayerChannelIdReq), "CMD_PUSHPROXY_SAVECHANNELID_REQ", true, true); 
			// 25603 = 100*256 + 3, so this pair is module 100.
			CMD_REDEEMCODE_DRAW_REQ = new ProtoID(25603, typeof(RedeemCodeDrawReq), "CMD_REDEEMCODE_DRAW_REQ", true, true); 
			CMD_REDEEMCODE_DRAW_RSP = new ProtoID(25604, typeof(RedeemCodeDrawRsp), "CMD_REDEEMCODE_DRAW_RSP", false, true); 
			// 25857 = 101*256 + 1 through 25868 = 101*256 + 12, all module 101. 25861 to 25864 and
			// 25867 are unassigned.
			CMD_PAY_TRADE_REQ = new ProtoID(25857, typeof(TradeReq), "CMD_PAY_TRADE_REQ", true, true); 
			CMD_PAY_TRADE_RSP = new ProtoID(25858, typeof(TradeRsp), "CMD_PAY_TRADE_RSP", false, true); 
			CMD_PAY_GETNODRAWATTRID_REQ = new ProtoID(25859, typeof(GetNoDrawAttrIDReq), "CMD_PAY_GETNODRAWATTRID_REQ", true, true); 
			CMD_PAY_GETNODRAWATTRID_RSP = new ProtoID(25860, typeof(GetNoDrawAttrIDRsp), "CMD_PAY_GETNODRAWATTRID_RSP", false, true); 
			CMD_PAY_GETRECHARGESTATE_REQ = new ProtoID(25865, typeof(GetRechargeStateReq), "CMD_PAY_GETRECHARGESTATE_REQ", true, true); 
			CMD_PAY_GETRECHARGESTATE_RSP = new ProtoID(25866, typeof(GetRechargeStateRsp), "CMD_PAY_GETRECHARGESTATE_RSP", false, true); 
			CMD_PAY_GETIOSBLACKLIST_RSP = new ProtoID(25868, typeof(GetIosOrderBlackListRsp), "CMD_PAY_GETIOSBLACKLIST_RSP", false, true); 
			// 26113 = 102*256 + 1, so the two GETATTR entries give module 102 rather than the 101
			// of the PAY entries above.
			CMD_PAY_GETATTR_REQ = new ProtoID(26113, typeof(GetAttrReq), "CMD_PAY_GETATTR_REQ", true, true); 
			CMD_PAY_GETATTR_RSP = new ProtoID(26114, typeof(GetAttrRsp), "CMD_PAY_GETATTR_RSP", false, true); 
			// 26625 = 104*256 + 1. The FRIEND entries and the LEVEL leaderboard entries up to
			// 26648 = 104*256 + 24 share module 104. 26645 is unassigned.
			CMD_FRIEND_LIST_REQ = new ProtoID(26625, typeof(FriendListReq), "CMD_FRIEND_LIST_REQ", true, true); 
			CMD_FRIEND_LIST_RSP = new ProtoID(26626, typeof(FriendListRsp), "CMD_FRIEND_LIST_RSP", false, true); 
			CMD_FRIEND_CLOTHES_REQ = new ProtoID(26627, typeof(FriendClothesReq), "CMD_FRIEND_CLOTHES_REQ", true, true); 
			CMD_FRIEND_CLOTHES_RSP = new ProtoID(26628, typeof(FriendClothesRsp), "CMD_FRIEND_CLOTHES_RSP", false, true); 
			CMD_FRIEND_SEARCH_REQ = new ProtoID(26629, typeof(SearchFriendReq), "CMD_FRIEND_SEARCH_REQ", true, true); 
			CMD_FRIEND_SEARCH_RSP = new ProtoID(26630, typeof(SearchFriendRsp), "CMD_FRIEND_SEARCH_RSP", false, true); 
			CMD_FRIEND_RECOMMEND_REQ = new ProtoID(26631, typeof(FriendsRecommendReq), "CMD_FRIEND_RECOMMEND_REQ", true, true); 
			CMD_FRIEND_RECOMMEND_RSP = new ProtoID(26632, typeof(FriendsRecommendRsp), "CMD_FRIEND_RECOMMEND_RSP", false, true); 
			CMD_FRIEND_REMOVE_REQ = new ProtoID(26633, typeof(RemoveFriendReq), "CMD_FRIEND_REMOVE_REQ", true, true); 
			CMD_FRIEND_REMOVE_RSP = new ProtoID(26634, typeof(RemoveFriendRsp), "CMD_FRIEND_REMOVE_RSP", false, true); 
			CMD_FRIEND_APPLY_REQ = new ProtoID(26635, typeof(FriendApplyReq), "CMD_FRIEND_APPLY_REQ", true, true); 
			CMD_FRIEND_APPLY_RSP = new ProtoID(26636, typeof(FriendApplyRsp), "CMD_FRIEND_APPLY_RSP", false, true); 
			CMD_FRIEND_RESPONSE_REQ = new ProtoID(26637, typeof(FriendResponseReq), "CMD_FRIEND_RESPONSE_REQ", true, true); 
			CMD_FRIEND_RESPONSE_RSP = new ProtoID(26638, typeof(FriendResponseRsp), "CMD_FRIEND_RESPONSE_RSP", false, true); 
			CMD_FRIEND_GIFTLIST_REQ = new ProtoID(26639, typeof(FriendGiftListReq), "CMD_FRIEND_GIFTLIST_REQ", true, true); 
			CMD_FRIEND_GIFTLIST_RSP = new ProtoID(26640, typeof(FriendGiftListRsp), "CMD_FRIEND_GIFTLIST_RSP", false, true); 
			CMD_FRIEND_SENDGIFT_REQ = new ProtoID(26641, typeof(FriendSendGiftReq), "CMD_FRIEND_SENDGIFT_REQ", true, true); 
			CMD_FRIEND_SENDGIFT_RSP = new ProtoID(26642, typeof(FriendSendGiftRsp), "CMD_FRIEND_SENDGIFT_RSP", false, true); 
			CMD_FRIEND_DRAWGIFT_REQ = new ProtoID(26643, typeof(FriendDrawGiftReq), "CMD_FRIEND_DRAWGIFT_REQ", true, true); 
			CMD_FRIEND_DRAWGIFT_RSP = new ProtoID(26644, typeof(FriendDrawGiftRsp), "CMD_FRIEND_DRAWGIFT_RSP", false, true); 
			CMD_LEVEL_LEADERBOARD_REQ = new ProtoID(26646, typeof(LevelLeaderboardReq), "CMD_LEVEL_LEADERBOARD_REQ", true, true); 
			CMD_LEVEL_LEADERBOARD_RSP = new ProtoID(26647, typeof(LevelLeaderboardRsp), "CMD_LEVEL_LEADERBOARD_RSP", false, true); 
			CMD_LEVEL_RANKUPDATE_NTF = new ProtoID(26648, typeof(LevelRankUpdateNtf), "CMD_LEVEL_RANKUPDATE_NTF", false, true); 
			CMD_ACHIEVEMENT_GET_LIST_REQ = new ProtoID(27137, typeof(GetAchievementListReq), "CMD_ACHIEVEMENT_GET_LIST_REQ", true, true); 
			CMD_ACHIEVEMENT_GET_LIST_RSP = new ProtoID(27138, typeof(GetAchievementListRsp), "CMD_ACHIEVEMENT_GET_LIST_RSP", false, true); 
			CMD_ACHIEVEMENT_GET_REWARD_REQ = new ProtoID(27139, typeof(GetAchievementRewardReq), "CMD_ACHIEVEMENT_GET_REWARD_REQ", true, true); 
			CMD_ACHIEVEMENT_GET_REWARD_RSP = new ProtoID(27140, typeof(GetAchievementRewardRsp), "CMD_ACHIEVEMENT_GET_REWARD_RSP", false, true); 
			CMD_ACHIEVEMENT_UPDATE_NTF = new ProtoID(27141, typeof(AchievementUpdateNtf), "CMD_ACHIEVEMENT_UPDATE_NTF", false, true); 
			// 27393 = 107*256 + 1 through 27502 = 107*256 + 110. The GUILD entries and
			// GET_PLAYERCLOTHES share module 107. 27421, 27434 to 27439 and 27454 are unassigned.
			CMD_GUILD_CREATE_REQ = new ProtoID(27393, typeof(CreateGuildReq), "CMD_GUILD_CREATE_REQ", true, true); 
			CMD_GUILD_CREATE_RSP = new ProtoID(27394, typeof(CreateGuildRsp), "CMD_GUILD_CREATE_RSP", false, true); 
			CMD_GUILD_LIST_REQ = new ProtoID(27395, typeof(GuildListReq), "CMD_GUILD_LIST_REQ", true, true); 
			CMD_GUILD_LIST_RSP = new ProtoID(27396, typeof(GuildListRsp), "CMD_GUILD_LIST_RSP", false, true); 
			CMD_GUILD_RECOMMEND_REQ = new ProtoID(27397, typeof(GuildRecommendReq), "CMD_GUILD_RECOMMEND_REQ", true, true); 
			CMD_GUILD_RECOMMEND_RSP = new ProtoID(27398, typeof(GuildRecommendRsp), "CMD_GUILD_RECOMMEND_RSP", false, true); 
			CMD_GUILD_SEARCH_REQ = new ProtoID(27399, typeof(GuildSearchReq), "CMD_GUILD_SEARCH_REQ", true, true); 
			CMD_GUILD_SEARCH_RSP = new ProtoID(27400, typeof(GuildSearchRsp), "CMD_GUILD_SEARCH_RSP", false, true); 
			CMD_GUILD_APPLY_REQ = new ProtoID(27401, typeof(GuildApplyReq), "CMD_GUILD_APPLY_REQ", true, true); 
			CMD_GUILD_APPLY_RSP = new ProtoID(27402, typeof(GuildApplyRsp), "CMD_GUILD_APPLY_RSP", false, true); 
			CMD_GUILD_RESPONSE_REQ = new ProtoID(27403, typeof(GuildResponseReq), "CMD_GUILD_RESPONSE_REQ", true, true); 
			CMD_GUILD_RESPONSE_RSP = new ProtoID(27404, typeof(GuildResponseRsp), "CMD_GUILD_RESPONSE_RSP", false, true); 
			CMD_GUILD_APPLYLIST_REQ = new ProtoID(27405, typeof(GuildApplyListReq), "CMD_GUILD_APPLYLIST_REQ", true, true); 
			CMD_GUILD_APPLYLIST_RSP = new ProtoID(27406, typeof(GuildApplyListRsp), "CMD_GUILD_APPLYLIST_RSP", false, true); 
			CMD_GUILD_MEMBERLIST_REQ = new ProtoID(27407, typeof(GuildMemberListReq), "CMD_GUILD_MEMBERLIST_REQ", true, true); 
			CMD_GUILD_MEMBERLIST_RSP = new ProtoID(27408, typeof(GuildMemberListRsp), "CMD_GUILD_MEMBERLIST_RSP", false, true); 
			CMD_GET_PLAYERCLOTHES_REQ = new ProtoID(27409, typeof(GetPlayerClothesReq), "CMD_GET_PLAYERCLOTHES_REQ", true, true); 
			CMD_GET_PLAYERCLOTHES_RSP = new ProtoID(27410, typeof(GetPlayerClothesRsp), "CMD_GET_PLAYERCLOTHES_RSP", false, true); 
			CMD_GUILD_GETMAPLIST_REQ = new ProtoID(27411, typeof(GuildMapListReq), "CMD_GUILD_GETMAPLIST_REQ", true, true); 
			CMD_GUILD_GETMAPLIST_RSP = new ProtoID(27412, typeof(GuildMapListRsp), "CMD_GUILD_GETMAPLIST_RSP", false, true); 
			CMD_GUILD_PASSLEVEL_REQ = new ProtoID(27413, typeof(GuildPassLevelReq), "CMD_GUILD_PASSLEVEL_REQ", true, true); 
			CMD_GUILD_PASSLEVEL_RSP = new ProtoID(27414, typeof(GuildPassLevelRsp), "CMD_GUILD_PASSLEVEL_RSP", false, true); 
			CMD_GUILD_PASSLEVELQUICKLY_REQ = new ProtoID(27415, typeof(GuildPassLevelQuicklyReq), "CMD_GUILD_PASSLEVELQUICKLY_REQ", true, true); 
			CMD_GUILD_PASSLEVELQUICKLY_RSP = new ProtoID(27416, typeof(GuildPassLevelQuicklyRsp), "CMD_GUILD_PASSLEVELQUICKLY_RSP", false, true); 
			CMD_GUILD_BUYPASSLEVELCOUNT_REQ = new ProtoID(27417, typeof(GuildBuyPassLevelCountReq), "CMD_GUILD_BUYPASSLEVELCOUNT_REQ", true, true); 
			CMD_GUILD_BUYPASSLEVELCOUNT_RSP = new ProtoID(27418, typeof(GuildBuyPassLevelCountRsp), "CMD_GUILD_BUYPASSLEVELCOUNT_RSP", false, true); 
			CMD_GUILD_GETLEVELREWARD_REQ = new ProtoID(27419, typeof(GuildGetLevelRewardInfoReq), "CMD_GUILD_GETLEVELREWARD_REQ", true, true); 
			CMD_GUILD_GETLEVELREWARD_RSP = new ProtoID(27420, typeof(GuildGetLevelRewardInfoRsp), "CMD_GUILD_GETLEVELREWARD_RSP", false, true); 
			CMD_GUILD_GETLEVELRANK_REQ = new ProtoID(27422, typeof(GuildLevelRankReq), "CMD_GUILD_GETLEVELRANK_REQ", true, true); 
			CMD_GUILD_GETLEVELRANK_RSP = new ProtoID(27423, typeof(GuildLevelRankRsp), "CMD_GUILD_GETLEVELRANK_RSP", false, true); 
			CMD_GUILD_GETDAYSSCORERANK_REQ = new ProtoID(27424, typeof(GuildDaysScoreRankReq), "CMD_GUILD_GETDAYSSCORERANK_REQ", true, true); 
			CMD_GUILD_GETDAYSSCORERANK_RSP = new ProtoID(27425, typeof(GuildDaysScoreRankRsp), "CMD_GUILD_GETDAYSSCORERANK_RSP", false, true); 
			// The body types GuideLevelExchangeReq and GuideLevelExchangeRsp key these two GUILD
			// entries in typeMap.
			CMD_GUILD_EXCHANGEGIFT_REQ = new ProtoID(27426, typeof(GuideLevelExchangeReq), "CMD_GUILD_EXCHANGEGIFT_REQ", true, true); 
			CMD_GUILD_EXCHANGEGIFT_RSP = new ProtoID(27427, typeof(GuideLevelExchangeRsp), "CMD_GUILD_EXCHANGEGIFT_RSP", false, true); 
			CMD_GUILD_INFO_REQ = new ProtoID(27428, typeof(GuildInfoReq), "CMD_GUILD_INFO_REQ", true, true); 
			CMD_GUILD_INFO_RSP = new ProtoID(27429, typeof(GuildInfoRsp), "CMD_GUILD_INFO_RSP", false, true); 
			CMD_GUILD_ADJUSTPOSITION_REQ = new ProtoID(27430, typeof(GuildAdjustPositionReq), "CMD_GUILD_ADJUSTPOSITION_REQ", true, true); 
			CMD_GUILD_ADJUSTPOSITION_RSP = new ProtoID(27431, typeof(GuildAdjustPositionRsp), "CMD_GUILD_ADJUSTPOSITION_RSP", false, true); 
			CMD_GUILD_ADJUSTSUMMARY_REQ = new ProtoID(27432, typeof(GuildAdjustSummaryReq), "CMD_GUILD_ADJUSTSUMMARY_REQ", true, true); 
			CMD_GUILD_ADJUSTSUMMARY_RSP = new ProtoID(27433, typeof(GuildAdjustSummaryRsp), "CMD_GUILD_ADJUSTSUMMARY_RSP", false, true); 
			CMD_GUILD_DISBAND_REQ = new ProtoID(27440, typeof(DisbandGuildReq), "CMD_GUILD_DISBAND_REQ", true, true); 
			CMD_GUILD_DISBAND_RSP = new ProtoID(27441, typeof(DisbandGuildRsp), "CMD_GUILD_DISBAND_RSP", false, true); 
			CMD_GUILD_QUIT_REQ = new ProtoID(27442, typeof(QuitGuildReq), "CMD_GUILD_QUIT_REQ", true, true); 
			CMD_GUILD_QUIT_RSP = new ProtoID(27443, typeof(QuitGuildRsp), "CMD_GUILD_QUIT_RSP", false, true); 
			CMD_GUILD_SENDMESSAGE_REQ = new ProtoID(27444, typeof(SendGuildMessageReq), "CMD_GUILD_SENDMESSAGE_REQ", true, true); 
			CMD_GUILD_SENDMESSAGE_RSP = new ProtoID(27445, typeof(SendGuildMessageRsp), "CMD_GUILD_SENDMESSAGE_RSP", false, true); 
			CMD_GUILD_MESSAGELIST_REQ = new ProtoID(27446, typeof(GuildMessageListReq), "CMD_GUILD_MESSAGELIST_REQ", true, true); 
			CMD_GUILD_MESSAGELIST_RSP = new ProtoID(27447, typeof(GuildMessageListRsp), "CMD_GUILD_MESSAGELIST_RSP", false, true); 
			CMD_GUILD_QUIT_NTF = new ProtoID(27448, typeof(GuildQuitNtf), "CMD_GUILD_QUIT_NTF", false, true); 
			CMD_GUILD_TAOMALLLIST_REQ = new ProtoID(27449, typeof(GuildTaoMallListReq), "CMD_GUILD_TAOMALLLIST_REQ", true, true); 
			CMD_GUILD_TAOMALLLIST_NTF = new ProtoID(27450, typeof(GuildTaoMallListNtf), "CMD_GUILD_TAOMALLLIST_NTF", false, true); 
			CMD_GUILD_TAOMALLEXCHANGE_REQ = new ProtoID(27451, typeof(GuildTaoMallExchangeReq), "CMD_GUILD_TAOMALLEXCHANGE_REQ", true, true); 
			CMD_GUILD_TAOMALLEXCHANGE_RSP = new ProtoID(27452, typeof(GuildTaoMallExchangeRsp), "CMD_GUILD_TAOMALLEXCHANGE_RSP", false, true); 
			CMD_GUILD_TAOMALLLISTUPDATE_REQ = new ProtoID(27453, typeof(UpdateTaoMallListReq), "CMD_GUILD_TAOMALLLISTUPDATE_REQ", true, true); 
			CMD_GUILD_JEANMALLLIST_REQ = new ProtoID(27455, typeof(GuildJeanMallListReq), "CMD_GUILD_JEANMALLLIST_REQ", true, true); 
			CMD_GUILD_JEANMALLLIST_NTF = new ProtoID(27456, typeof(GuildJeanMallListNtf), "CMD_GUILD_JEANMALLLIST_NTF", false, true); 
			CMD_GUILD_JEANMALLEXCHANGE_REQ = new ProtoID(27457, typeof(GuildJeanMallExchangeReq), "CMD_GUILD_JEANMALLEXCHANGE_REQ", true, true); 
			CMD_GUILD_JEANMALLEXCHANGE_RSP = new ProtoID(27458, typeof(GuildJeanMallExchangeRsp), "CMD_GUILD_JEANMALLEXCHANGE_RSP", false, true); 
			CMD_GUILD_POSTLIST_REQ = new ProtoID(27459, typeof(GuildPostListReq), "CMD_GUILD_POSTLIST_REQ", true, true); 
			CMD_GUILD_POSTLIST_RSP = new ProtoID(27460, typeof(GuildPostListRsp), "CMD_GUILD_POSTLIST_RSP", false, true); 
			CMD_GUILD_POST_NTF = new ProtoID(27461, typeof(GuildPostNtf), "CMD_GUILD_POST_NTF", false, true); 
			CMD_GUILD_DONATE_REQ = new ProtoID(27462, typeof(GuildDonateReq), "CMD_GUILD_DONATE_REQ", true, true); 
			CMD_GUILD_DONATE_RSP = new ProtoID(27463, typeof(GuildDonateRsp), "CMD_GUILD_DONATE_RSP", false, true); 
			CMD_GUILD_PRAY_REQ = new ProtoID(27464, typeof(GuildPrayReq), "CMD_GUILD_PRAY_REQ", true, true); 
			CMD_GUILD_PRAY_RSP = new ProtoID(27465, typeof(GuildPrayRsp), "CMD_GUILD_PRAY_RSP", false, true); 
			CMD_GUILD_SENDREDENVELOPE_REQ = new ProtoID(27466, typeof(GuildSendRedEnvelopeReq), "CMD_GUILD_SENDREDENVELOPE_REQ", true, true); 
			CMD_GUILD_SENDREDENVELOPE_RSP = new ProtoID(27467, typeof(GuildSendRedEnvelopeRsp), "CMD_GUILD_SENDREDENVELOPE_RSP", false, true); 
			CMD_GUILD_REDENVELOPELIST_REQ = new ProtoID(27468, typeof(GuildRedEnvelopeListReq), "CMD_GUILD_REDENVELOPELIST_REQ", true, true); 
			CMD_GUILD_REDENVELOPELIST_RSP = new ProtoID(27469, typeof(GuildRedEnvelopeListRsp), "CMD_GUILD_REDENVELOPELIST_RSP", false, true); 
			CMD_GUILD_DRAWREDENVELOPE_REQ = new ProtoID(27470, typeof(GuildDrawRedEnvelopeReq), "CMD_GUILD_DRAWREDENVELOPE_REQ", true, true); 
			CMD_GUILD_DRAWREDENVELOPE_RSP = new ProtoID(27471, typeof(GuildDrawRedEnvelopeRsp), "CMD_GUILD_DRAWREDENVELOPE_RSP", false, true); 
			CMD_GUILD_REDENVELOPERECORD_REQ = new ProtoID(27472, typeof(GuildRedEnvelopeRecordReq), "CMD_GUILD_REDENVELOPERECORD_REQ", true, true); 
			CMD_GUILD_REDENVELOPERECORD_RSP = new ProtoID(27473, typeof(GuildRedEnvelopeRecordRsp), "CMD_GUILD_REDENVELOPERECORD_RSP", false, true); 
			CMD_GUILD_DRAWMEMBERREWARD_REQ = new ProtoID(27474, typeof(GuildDrawMemberRewardReq), "CMD_GUILD_DRAWMEMBERREWARD_REQ", true, true); 
			CMD_GUILD_DRAWMEMBERREWARD_RSP = new ProtoID(27475, typeof(GuildDrawMemberRewardRsp), "CMD_GUILD_DRAWMEMBERREWARD_RSP", false, true); 
			CMD_GUILD_REDENVELOPE_NTF = new ProtoID(27476, typeof(GuildRedEnvelopeNtf), "CMD_GUILD_REDENVELOPE_NTF", false, true); 
			CMD_GUILD_DRAWLEVELREWARD_REQ = new ProtoID(27477, typeof(GuildDrawLevelRewardReq), "CMD_GUILD_DRAWLEVELREWARD_REQ", true, true); 
			CMD_GUILD_DRAWLEVELREWARD_RSP = new ProtoID(27478, typeof(GuildDrawLevelRewardRsp), "CMD_GUILD_DRAWLEVELREWARD_RSP", false, true); 
			CMD_GUILD_BUILDINGLIST_REQ = new ProtoID(27479, typeof(GuildBuildingListReq), "CMD_GUILD_BUILDINGLIST_REQ", true, true); 
			CMD_GUILD_BUILDINGLIST_RSP = new ProtoID(27480, typeof(GuildBuildingListRsp), "CMD_GUILD_BUILDINGLIST_RSP", false, true); 
			CMD_GUILD_DONATESTONE_REQ = new ProtoID(27481, typeof(GuildDonateStoneReq), "CMD_GUILD_DONATESTONE_REQ", true, true); 
			CMD_GUILD_DONATESTONE_RSP = new ProtoID(27482, typeof(GuildDonateStoneRsp), "CMD_GUILD_DONATESTONE_RSP", false, true); 
			CMD_GUILD_BUILDINGRECORD_REQ = new ProtoID(27483, typeof(GuildBuildingRecordReq), "CMD_GUILD_BUILDINGRECORD_REQ", true, true); 
			CMD_GUILD_BUILDINGRECORD_RSP = new ProtoID(27484, typeof(GuildBuildingRecordRsp), "CMD_GUILD_BUILDINGRECORD_RSP", false, true); 
			CMD_GUILD_LEVELMALLLIST_REQ = new ProtoID(27485, typeof(GuildGetLevelMallListReq), "CMD_GUILD_LEVELMALLLIST_REQ", true, true); 
			CMD_GUILD_LEVELMALLLIST_RSP = new ProtoID(27486, typeof(GuildGetLevelMallListRsp), "CMD_GUILD_LEVELMALLLIST_RSP", false, true); 
			CMD_GUILD_GETDAYSRANKREWARD_REQ = new ProtoID(27487, typeof(GuildGetDaysRankRewardReq), "CMD_GUILD_GETDAYSRANKREWARD_REQ", true, true); 
			CMD_GUILD_GETDAYSRANKREWARD_RSP = new ProtoID(27488, typeof(GuildGetDaysRankRewardRsp), "CMD_GUILD_GETDAYSRANKREWARD_RSP", false, true); 
			CMD_GUILD_BUILDINGLEVELUPREWARDLIST_REQ = new ProtoID(27489, typeof(BuildingLevelupRewardListReq), "CMD_GUILD_BUILDINGLEVELUPREWARDLIST_REQ", true, true); 
			CMD_GUILD_BUILDINGLEVELUPREWARDLIST_RSP = new ProtoID(27490, typeof(BuildingLevelupRewardListRsp), "CMD_GUILD_BUILDINGLEVELUPREWARDLIST_RSP", false, true); 
			CMD_GUILD_BUILDINGLEVELUPDRAWREWARD_REQ = new ProtoID(27491, typeof(BuildingLevelupDrawRewardReq), "CMD_GUILD_BUILDINGLEVELUPDRAWREWARD_REQ", true, true); 
			CMD_GUILD_BUILDINGLEVELUPDRAWREWARD_RSP = new ProtoID(27492, typeof(BuildingLevelupDrawRewardRsp), "CMD_GUILD_BUILDINGLEVELUPDRAWREWARD_RSP", false, true); 
			CMD_GUILD_GETTASKLIST_REQ = new ProtoID(27493, typeof(GuildGetTaskListReq), "CMD_GUILD_GETTASKLIST_REQ", true, true); 
			CMD_GUILD_GETTASKLIST_NTF = new ProtoID(27494, typeof(GuildGetTaskListNtf), "CMD_GUILD_GETTASKLIST_NTF", false, true); 
			CMD_GUILD_PAYUPDATETASKLIST_REQ = new ProtoID(27495, typeof(GuildPayUpdateTaskListReq), "CMD_GUILD_PAYUPDATETASKLIST_REQ", true, true); 
			CMD_GUILD_PAYUPDATETASKLIST_RSP = new ProtoID(27496, typeof(GuildPayUpdateTaskListRsp), "CMD_GUILD_PAYUPDATETASKLIST_RSP", false, true); 
			CMD_GUILD_SUBMITTASK_REQ = new ProtoID(27497, typeof(GuildSubmitTaskReq), "CMD_GUILD_SUBMITTASK_REQ", true, true); 
			CMD_GUILD_SUBMITTASK_RSP = new ProtoID(27498, typeof(GuildSubmitTaskRsp), "CMD_GUILD_SUBMITTASK_RSP", false, true); 
			CMD_GUILD_DONATELEADERBOARD_REQ = new ProtoID(27499, typeof(DonateLeaderboardReq), "CMD_GUILD_DONATELEADERBOARD_REQ", true, true); 
			CMD_GUILD_DONATELEADERBOARD_RSP = new ProtoID(27500, typeof(DonateLeaderboardRsp), "CMD_GUILD_DONATELEADERBOARD_RSP", false, true); 
			CMD_GUILD_GETLEVEL_REQ = new ProtoID(27501, typeof(GuildGetLevelReq), "CMD_GUILD_GETLEVEL_REQ", true, true); 
			CMD_GUILD_GETLEVEL_RSP = new ProtoID(27502, typeof(GuildGetLevelRsp), "CMD_GUILD_GETLEVEL_RSP", false, true); 
			// 28929 = 113*256 + 1 through 28934, all module 113.
			CMD_GIFT_PACK_OPEN_REQ = new ProtoID(28929, typeof(GiftPackOpenReq), "CMD_GIFT_PACK_OPEN_REQ", true, true); 
			CMD_GIFT_PACK_OPEN_RSP = new ProtoID(28930, typeof(GiftPackOpenRsp), "CMD_GIFT_PACK_OPEN_RSP", false, true); 
			CMD_GIFT_PACK_HAS_NEW_STATE_REQ = new ProtoID(28931, typeof(GiftPackHasNewSateReq), "CMD_GIFT_PACK_HAS_NEW_STATE_REQ", true, true); 
			CMD_GIFT_PACK_HAS_NEW_STATE_RSP = new ProtoID(28932, typeof(GiftPackHasNewSateRsp), "CMD_GIFT_PACK_HAS_NEW_STATE_RSP", false, true); 
			CMD_GIFT_PACK_CANCEL_NEW_STATE_REQ = new ProtoID(28933, typeof(GiftPackCancelNewSateReq), "CMD_GIFT_PACK_CANCEL_NEW_STATE_REQ", true, true); 
			CMD_GIFT_PACK_CANCEL_NEW_STATE_RSP = new ProtoID(28934, typeof(GiftPackCancelNewSateRsp), "CMD_GIFT_PACK_CANCEL_NEW_STATE_RSP", false, true); 
		}
		

		// getter for protoID
		public ushort ID { get { return id; } }
		/// <summary>
		/// Shifts out the low byte and keeps the high byte as the module number. For example, 16649
		/// is 0x4109, and 0x4109 &gt;&gt; 8 = 0x41 = 65. The cast to byte cannot lose bits because
		/// a ushort shifted right by 8 is at most 255.
		/// </summary>
		public byte GetModuleID(){ return (byte)(id>>8); }

		// getter for name
		public string Name { get { return name; } }

		// getter for bodyType
		public Type BodyType { get { return bodyType; } }

		// Return string presentation of current object
		public override string ToString () { return name; }

		// Return the protocol id as ushort.
		public ushort ToUInt16() { return id; }

		// 是否允许客户端发送
		public bool AllowdClientSend() { return client; }
		
		/// <summary>
		/// Adds an instance to the three shared tables. The constructor calls it with this, and it
		/// is protected so subclasses may call it too. Calling it again with an already registered
		/// instance changes nothing, because both maps skip existing keys and clientProtos is a
		/// set. The return value is always 0.
		/// </summary>
		protected static int RegisterToBase(ProtoID id)
		{
			// Creates any missing tables first. This is needed because the first call comes from
			// the CMD_STATIC_NULL field initializer, before anything else has touched the tables.
			_DelayMemberInit();

			// ContainsKey and Add convert the instance to its ushort id through the implicit
			// operator. The first registration wins. If a subclass later built an entry with id
			// 1025 and a new body class, (ProtoID)(ushort)1025 would still yield CMD_SERVER_PING,
			// while GetProtoIDByBody on the new body would yield the new entry.
			if (id != null && !idMap.ContainsKey(id))
			{
				// The key is the instance's id and the value is the instance itself, which is what
				// the ushort-to-ProtoID operator hands back.
				idMap.Add(id, id);
			}

			// Applies the same first-wins rule, keyed by body class. A second entry that reuses a
			// body class is skipped here, yet it may still sit in idMap under its own id.
			if (id != null && !typeMap.ContainsKey(id.BodyType))
			{
				typeMap.Add(id.BodyType, id);
			}

			// Runs regardless of the two checks above, so an instance rejected by idMap or typeMap
			// still joins clientProtos when its flag is set.
			if (id.AllowdClientSend())
			{
				clientProtos.Add(id);
			}

			return 0;
		}

		/// <summary>
		/// Creates each missing table on its own and leaves existing ones untouched, so repeated
		/// calls are harmless and keep what is already registered. Only RegisterToBase calls it.
		/// The lookup methods rely on the type initializer having already triggered it through
		/// CMD_STATIC_NULL.
		/// </summary>
		private static int _DelayMemberInit()
		{
			if (null == idMap)
			{
				idMap = new Dictionary<ushort, ProtoID>();
			}

			if (null == typeMap)
			{
				typeMap = new Dictionary<Type, ProtoID>();
			}

			if (null == clientProtos)
			{
				clientProtos = new HashSet<ProtoID>();
			}

			return 0;
		}

		/// <summary>
		/// Returns the entry bound to the exact runtime class of body. A class derived from a
		/// registered body type is not matched because the dictionary compares Type keys exactly,
		/// so the result for it is CMD_STATIC_NULL with ID 0. typeMap is non-null here because
		/// calling this static method first runs ProtoID's type initializer, which registers
		/// CMD_STATIC_NULL.
		/// </summary>
		public static ProtoID GetProtoIDByBody(ProtoBody body)
		{
			// A null body throws NullReferenceException at this GetType call, before any table is
			// read.
			var type = body.GetType();
			ProtoID protoID;
			// For example, an instance of ServerPing yields CMD_SERVER_PING with id 1025.
			if (typeMap.TryGetValue(type, out protoID))
			{
				return protoID;
			}

			// On a miss the sentinel is returned instead of null, so callers can compare against
			// CMD_STATIC_NULL or test ID == 0.
			return (ProtoID)CMD_STATIC_NULL;
		}

		/// <summary>
		/// 初始化ProtoID表，必须在发送消息或客户端解析之前调用。
		/// </summary>
		public static void Init()
		{
			//过滤不需要解析的dll。
			var filter = new HashSet<string>();
			// Holds exact assembly names to skip, matched case-sensitively by the set's default
			// comparer. _ParseAssembly later adds each scanned assembly to the same set, so it
			// also serves as the visited list for the recursive walk.
			filter.Add("System");
			filter.Add("mscorlib");
			filter.Add("Accessibility");
			filter.Add("log4net");
			filter.Add("protobuf-net");
			filter.Add("MySql.Data");

			//当前目标程序Entryponit所有引用的dll都会被加载。
			var refs = Assembly.GetEntryAssembly().GetReferencedAssemblies();
			// The walk starts from the entry assembly's references, not from the entry assembly
			// itself, so ProtoID subclasses declared in the entry assembly are not run by this
			// loop. Calling Init already ran ProtoID's own type initializer. Any subclass
			// construction also goes through the base constructor, so this file's entries are
			// always registered before a subclass adds its own, and they keep their slots on
			// collisions.
			foreach (var item in refs)
			{
				// One filter is shared across the loop, so an assembly reachable from several
				// references is scanned only once.
				_ParseAssembly(item, filter);
			}
		}

		/// <summary>
		/// 可以发送的协议表中协议，不允许发送的协议会返回false。
		/// </summary>
		public static bool AllowClientSend(ProtoID id)
		{
			// Checks the registered set, whereas the instance method AllowdClientSend reads the
			// flag; for constructed instances the two agree. A ushort argument converts through
			// the implicit operator first. AllowClientSend((ushort)1025) finds CMD_SERVER_PING and
			// returns true, (ushort)1026 finds CMD_SERVER_PONG and returns false, and an
			// unregistered id becomes CMD_STATIC_NULL, which is never in the set.
			return clientProtos.Contains(id);
		}

		/// <summary>
		/// Decides whether an assembly is walked. It returns false for names beginning with System
		/// or Microsoft, false for names in the filter, and true otherwise. For example,
		/// System.Core and Microsoft.CSharp are rejected by prefix and log4net and mscorlib by the
		/// filter. A project assembly is true on its first visit and false once _ParseAssembly has
		/// added it.
		/// </summary>
		private static bool _NeedToParse(string assemblyName, HashSet<string> filter)
		{
			// StartsWith with ignoreCase true and a null culture compares under the current
			// culture, so a lowercase name such as system.foo is skipped as well.
			if (assemblyName.StartsWith("System", true, null))
			{
				return false;
			}

			if (assemblyName.StartsWith("Microsoft", true, null))
			{
				return false;
			}

			// This is an exact-name test: a name such as log4net.Extra is not in the set and would
			// be walked.
			return !filter.Contains(assemblyName);
		}

		/// <summary>
		/// 加载指的的dll。
		/// </summary>
		private static void _ParseAssembly(AssemblyName name, HashSet<string> filter)
		{
			//只加载项目包含的dll文件，排除系统默认加载的dll。
			if (!_NeedToParse(name.Name, filter))
			{
				// A skipped assembly is neither loaded nor followed, so assemblies reachable only
				// through it are never reached.
				return;
			}

			// Returns the assembly, loading it if needed. A failure in Load or GetTypes propagates
			// out of Init, and the name is then never added to the filter.
			var refAssembly = Assembly.Load(name);
			foreach (var type in refAssembly.GetTypes())
			{
				// IsSubclassOf is true for direct and indirect subclasses and false for ProtoID
				// itself, which is already initialized at this point. RunClassConstructor runs a
				// type's static constructor at most once, so a subclass initialized earlier is not
				// run again. Its entries register through the base constructor.
				if (type.IsSubclassOf(typeof(ProtoID)))
				{
					//如果继承至ProtoID执行他的静态构造函数, 加载ProtoID库。
					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				}
			}

			// The name is recorded after the type scan but before recursing, so a reference cycle
			// ends. If A references B and B references A, parsing A adds A, and parsing B then
			// finds A in the filter.
			filter.Add(name.Name);

			// Continues depth-first into this assembly's own references, using the same filter.
			var refs = refAssembly.GetReferencedAssemblies();
			//继续查找引用的dll。
			foreach (var item in refs)
			{
				_ParseAssembly(item, filter);
			}
		}
	}
	#endregion

	#region MessageID Transfer Helper

	public partial class ProtoID
	{
		/// <summary>
		/// Lets an entry stand wherever a ushort is expected, including as the idMap key in
		/// RegisterToBase. Converting null throws NullReferenceException because ToUInt16 is an
		/// instance call.
		/// </summary>
		public static implicit operator ushort(ProtoID protoID)
		{
			return (ushort) protoID.ToUInt16();
		}

		/// <summary>
		/// Looks the id up in idMap. Unknown ids, including gaps such as 17170, come back as
		/// CMD_STATIC_NULL rather than null, so (ushort)(ProtoID)x equals x only for registered ids
		/// and is 0 otherwise. idMap is non-null here because using this operator runs ProtoID's
		/// type initializer.
		/// </summary>
		public static implicit operator ProtoID(ushort id)
		{
			ProtoID protoID;
			if (idMap.TryGetValue(id, out protoID))
			{
				return protoID;
			}
			else
			{
				return (ProtoID)CMD_STATIC_NULL;
			}
		}
	}

	#endregion
}
