// Stand-in for the game's server: the requests the client sends on entering the game (GameMainController.EnterGame).
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public static class EnterGameHandlers
    {
        public static void Register(GameServer server)
        {
            server.OnRole<GuideInfoReq>((c, role, req) => c.Send(new GuideInfoRsp { states = new Dictionary<NoviceSystem, NoviceNetData>(role.Guide) }));
            server.OnRole<UpdateGuideProcessReq>(OnUpdateGuideProcess);
            server.OnRole<RecordNoviceStepReq>((c, role, req) => role.LastNoviceStep = req.StepId);
            server.OnRole<GetNoviceSystemStateReq>((c, role, req) => c.Send(new GetNoviceSystemStateRsp { SystemStates = new Dictionary<ESystemType, bool>(role.SystemWarns) }));
            server.OnRole<SuitListReq>(DressHandlers.OnSuitList);
            server.OnRole<MapListReq>((c, role, req) => c.Send(new MapListRsp { mapDatas = role.Maps, MapUnlockConditions = c.World.MapUnlockConditions }));
            server.OnRole<CompetitionMallListReq>((c, role, req) => c.Send(new CompetitionMallListRsp { mallGoods = c.World.PkMall }));
            server.OnRole<GetVersionDataReq>(OnGetVersionData);
            server.OnRole<QuestListReq>((c, role, req) =>
            {
                MailQuestAchievementHandlers.VipDaysGift(c, role, false);
                c.Send(new QuestListRsp { quests = role.Quests });
            });
            server.OnRole<GetAchievementListReq>((c, role, req) => c.Send(new GetAchievementListRsp { AchievementInfos = role.Achievements, PopupedAchimentIds = role.PopupedAchievements }));
            server.OnRole<ActivityListReq>(OnActivityList);
            server.OnRole<ActivityDetailReq>(OnActivityDetail);
            server.OnRole<GetSignInRewardInfoReq>(OnGetSignInRewardInfo);
            server.OnRole<SystemEnableReq>((c, role, req) => c.Send(new SystemEnableRsp()));
            server.OnRole<TreasureBoxMallListReq>((c, role, req) => c.Send(TreasureBoxHandlers.MallList(c.World, req.MallType)));
        }

        static void OnUpdateGuideProcess(Connection c, Role role, UpdateGuideProcessReq req)
        {
            NoviceNetData data;
            if (!role.Guide.TryGetValue(req.type, out data))
            {
                data = new NoviceNetData();
                role.Guide[req.type] = data;
            }
            data.IsComplete = req.IsComplete;
            data.LastFinishGroup = req.guideId;
            c.Send(new UpdateGuideProcessRsp { req = req, error = ErrorID.Success });
        }

        /// <summary>
        /// The tag is a NetDataType name; the version changes whenever the role's data of that kind changes.
        /// </summary>
        static void OnGetVersionData(Connection c, Role role, GetVersionDataReq req)
        {
            GetVersionDataRsp rsp = new GetVersionDataRsp { tag = req.tag };
            VersionDataInfo info;
            if (req.tag == NetDataType.Package.ToString())
            {
                rsp.version = c.World.Version(role.BagVersion);
                info = new PackageInfo { items = role.Items.Where(i => i.Count > 0).ToList() };
            }
            else if (req.tag == NetDataType.BoyFriend.ToString())
            {
                rsp.version = c.World.Version(role.BoyfriendVersion);
                info = BoyfriendHandlers.Info(role);
            }
            else if (req.tag == NetDataType.Match.ToString())
            {
                rsp.version = PkHandlers.LeaderboardVersion(c.World, role);
                info = PkHandlers.Leaderboard(c.World, role);
            }
            else
            {
                GameServer.Log("unhandled GetVersionDataReq tag " + req.tag);
                return;
            }
            rsp.data = new VersionProto { version = rsp.version, data = info };
            c.Send(rsp);
        }

        static void OnActivityList(Connection c, Role role, ActivityListReq req)
        {
            ActivityListRsp rsp = new ActivityListRsp();
            ActivityHandlers.NewDay(c, role);
            foreach (ActivityRow row in c.World.Activities)
            {
                rsp.activities.Add(new ActivityBriefInfo { id = row.Id, needPrompt = ActivityHandlers.NeedPrompt(c, role, row), bActivityClickBtn = role.ClickedActivities.Contains(row.Id) });
            }
            c.Send(rsp);
        }

        /// <summary>
        /// The detail message of the activity's type; an activity the server doesn't run gets no answer.
        /// </summary>
        static void OnActivityDetail(Connection c, Role role, ActivityDetailReq req)
        {
            ActivityRow row = c.World.Activities.Find(a => a.Id == req.id);
            ActivityHandlers.NewDay(c, role);
            ProtoBody detail = row != null ? ActivityHandlers.Detail(c, role, row) : null;
            switch (row != null ? row.Type : ActivityType.ActivityTitle)
            {
                case ActivityType.VipGiftBag:
                    detail = MallPayHandlers.VipDetail(role, req.id);
                    break;
            }
            if (detail == null)
            {
                GameServer.Log("no activity detail for id " + req.id);
                return;
            }
            c.Send(detail);
        }

        /// <summary>
        /// Days already signed are drawn; the next day can be drawn unless the role signed today.
        /// </summary>
        static void OnGetSignInRewardInfo(Connection c, Role role, GetSignInRewardInfoReq req)
        {
            GetSignInRewardInfoRsp rsp = new GetSignInRewardInfoRsp();
            bool signedToday = role.LastSignIn.Date == c.World.Clock().Date;
            int day = 0;
            foreach (SignInRewardData row in c.World.SignIn.OrderBy(r => r.Id))
            {
                day++;
                ESignInRewardState state = ESignInRewardState.None;
                if (day <= role.SignedDays)
                {
                    state = ESignInRewardState.Drawed;
                }
                else if (day == role.SignedDays + 1 && !signedToday)
                {
                    state = ESignInRewardState.Undrawed;
                }
                rsp.SignInRewardDatas[row.Id] = new SignInRewardData { Id = row.Id, Type = row.Type, Value = row.Value, Count = row.Count, State = state };
            }
            c.Send(rsp);
        }
    }
}
