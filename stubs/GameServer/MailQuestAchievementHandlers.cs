// Stand-in for the game's server: drawing mail attachments, claiming daily quests and achievements, and the
// progress of the quests and achievements that these actions count towards.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public partial class Role
    {
        // Mails whose attachments were drawn (and which are gone from the role's mails).
        public List<long> DrawnMails = new List<long>();
        // The day the VIP daily gift was last drawn.
        public DateTime VipDaysGiftDay;
    }

    // A daily quest or achievement as the server knows it: what counts towards it and what it gives.
    public class GoalRow
    {
        public int Id;
        // The action that counts (the client tables' ReachItem / ReachCondition).
        public string Condition = "";
        public int Count;
        // Achievements: the next tier of a series (0 = none) and the level its page opens at.
        public int Next;
        public int Grade;
        public RewardItem Reward;
    }

    public partial class World
    {
        public List<GoalRow> QuestRows = new List<GoalRow>();
        public List<GoalRow> AchievementRows = new List<GoalRow>();
    }

    public static class MailQuestAchievementHandlers
    {
        public static void Register(GameServer server)
        {
            server.OnRole<DrawMailAttacherReq>(OnDrawMailAttacher);
            server.OnRole<QuestPutRewardReq>(OnQuestPutReward);
            server.OnRole<GetAchievementRewardReq>(OnGetAchievementReward);
        }

        /// <summary>
        /// Moves the mail's items into the bag and its resources onto the role, then drops the mail.
        /// </summary>
        static void OnDrawMailAttacher(Connection c, Role role, DrawMailAttacherReq req)
        {
            Mail mail = role.Mails.Find(m => m.Id == req.mailItemId);
            if (mail == null)
            {
                c.Send(new DrawMailAttacherRsp { error = role.DrawnMails.Contains(req.mailItemId) ? ErrorID.HasDrawed : ErrorID.Failed });
                return;
            }
            List<RewardItem> rewards = mail.Items.Select(item => new RewardItem { type = RewardType.Item, value = item.gameItemId, count = item.amount }).ToList();
            foreach (MailAttacherResourceBody res in mail.Resources)
            {
                RewardType type;
                if (Enum.TryParse(res.type, out type))
                {
                    rewards.Add(new RewardItem { type = type, value = res.amount, count = 1 });
                }
            }
            MallPayHandlers.Give(c, role, rewards);
            role.Mails.Remove(mail);
            role.DrawnMails.Add(mail.Id);
            c.Send(new DrawMailAttacherRsp { error = ErrorID.Success });
        }

        /// <summary>
        /// The VIP daily gift's quest (the quest row of condition "VipDaysGift"), which every role has: its progress is
        /// the role's VIP grade (0 keeps it hidden), reached until the day's gift is drawn. notify: the client is told.
        /// </summary>
        public static void VipDaysGift(Connection c, Role role, bool notify)
        {
            GoalRow row = c.World.QuestRows.Find(r => r.Condition == "VipDaysGift");
            QuestInfo quest = row != null ? role.Quests.Find(q => q.Id == row.Id) : null;
            if (row != null && quest == null)
            {
                quest = new QuestInfo(row.Id, row.Count);
                role.Quests.Add(quest);
            }
            if (quest != null)
            {
                quest.Progress = role.Attr("VIPGrade");
                quest.State = quest.Progress == 0 ? QuestState.Running : role.VipDaysGiftDay == c.World.Clock().Date ? QuestState.Finish : QuestState.Reach;
                if (notify)
                {
                    QuestUpdateNtf ntf = new QuestUpdateNtf();
                    ntf.quests.Add(quest);
                    c.Send(ntf);
                }
            }
        }

        /// <summary>
        /// A reached quest's reward; the VIP daily gift gives the VipDailyGiftDB row of the role's grade, once a day.
        /// </summary>
        static void OnQuestPutReward(Connection c, Role role, QuestPutRewardReq req)
        {
            VipDaysGift(c, role, false);
            QuestInfo quest = role.Quests.Find(q => q.Id == req.questId);
            GoalRow row = c.World.QuestRows.Find(r => r.Id == req.questId);
            if (quest == null || row == null || quest.State != QuestState.Reach)
            {
                c.Send(new QuestPutRewardRsp { error = quest != null && quest.State == QuestState.Finish ? ErrorID.HasDrawed : ErrorID.Failed });
                return;
            }
            quest.State = QuestState.Finish;
            if (row.Condition == "VipDaysGift")
            {
                role.VipDaysGiftDay = c.World.Clock().Date;
                VipDailyGiftData gift = MallPayHandlers.Rows<VipDailyGiftData>("VipDailyGiftDB", "VipDailyGiftDataList").Find(g => g.VipGrade == quest.Progress) ?? new VipDailyGiftData();
                MallPayHandlers.Give(c, role, new[]
                {
                    new RewardItem { type = (RewardType)gift.RewardType1, value = gift.RewardValue1, count = gift.RewardCount1 },
                    new RewardItem { type = (RewardType)gift.RewardType2, value = gift.RewardValue2, count = gift.RewardCount2 },
                    new RewardItem { type = (RewardType)gift.RewardType3, value = gift.RewardValue3, count = gift.RewardCount3 },
                    new RewardItem { type = (RewardType)gift.RewardType4, value = gift.RewardValue4, count = gift.RewardCount4 },
                    new RewardItem { type = (RewardType)gift.RewardType5, value = gift.RewardValue5, count = gift.RewardCount5 },
                }.Where(r => r.count != 0));
            }
            else
            {
                MallPayHandlers.Give(c, role, new[] { row.Reward });
            }
            QuestUpdateNtf ntf = new QuestUpdateNtf();
            ntf.quests.Add(quest);
            c.Send(ntf);
            c.Send(new QuestPutRewardRsp { error = ErrorID.Success });
            Advance(c, role, "DailyQuest");
        }

        /// <summary>
        /// Gives a reached achievement's reward; a series moves on to its next tier with the progress it has.
        /// </summary>
        static void OnGetAchievementReward(Connection c, Role role, GetAchievementRewardReq req)
        {
            AchievementInfo info = role.Achievements.Find(a => a.Id == req.AchievementId);
            GoalRow row = c.World.AchievementRows.Find(r => r.Id == req.AchievementId);
            GetAchievementRewardRsp rsp = new GetAchievementRewardRsp { AchievementId = req.AchievementId };
            if (info == null || row == null || info.State != AchieveState.Reached)
            {
                rsp.ErrCode = info != null && info.State == AchieveState.Finished ? ErrorID.HasDrawed : ErrorID.Failed;
                c.Send(rsp);
                return;
            }
            GoalRow next = c.World.AchievementRows.Find(r => r.Id == row.Next);
            if (next != null)
            {
                info.Id = next.Id;
                info.Boundary = next.Count;
                info.UnlockGrade = next.Grade;
                info.State = info.Progress < next.Count ? AchieveState.Running : AchieveState.Reached;
            }
            else
            {
                info.State = AchieveState.Finished;
            }
            MallPayHandlers.Give(c, role, new[] { row.Reward });
            rsp.rewardItem = row.Reward;
            c.Send(rsp);
            Advance(c, role, "Achievement");
        }

        /// <summary>
        /// One more of the action for every running quest and achievement it counts towards; the client is told
        /// of the changed ones.
        /// </summary>
        public static void Advance(Connection c, Role role, string condition)
        {
            QuestUpdateNtf quests = new QuestUpdateNtf();
            foreach (QuestInfo quest in role.Quests)
            {
                GoalRow row = c.World.QuestRows.Find(r => r.Id == quest.Id);
                if (row != null && row.Condition == condition && quest.State == QuestState.Running)
                {
                    quest.Progress++;
                    quest.State = quest.Progress >= quest.Boundary ? QuestState.Reach : QuestState.Running;
                    quests.quests.Add(quest);
                }
            }
            if (quests.quests.Count > 0)
            {
                c.Send(quests);
            }
            AchievementUpdateNtf achievements = new AchievementUpdateNtf();
            foreach (AchievementInfo info in role.Achievements)
            {
                GoalRow row = c.World.AchievementRows.Find(r => r.Id == info.Id);
                if (row != null && row.Condition == condition && info.State == AchieveState.Running)
                {
                    info.Progress++;
                    info.State = info.Progress >= info.Boundary ? AchieveState.Reached : AchieveState.Running;
                    achievements.MyAchievementInfo.Add(info);
                }
            }
            if (achievements.MyAchievementInfo.Count > 0)
            {
                c.Send(achievements);
            }
        }
    }
}
