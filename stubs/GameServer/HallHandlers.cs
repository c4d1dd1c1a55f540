// Stand-in for the game's server: the requests the Hall sends, and the scene/channel notices.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;

namespace GameServerStandIn
{
    public static class HallHandlers
    {
        public static void Register(GameServer server)
        {
            server.OnRole<SceneLoadComplete>((c, role, req) => { });
            server.OnRole<SavePlayerChannelIdReq>((c, role, req) => role.ChannelId = req.ChannelId);
            server.OnRole<GetRoleMailListReq>(OnGetRoleMailList);
            server.OnRole<SuitStateListReq>(OnSuitStateList);
            server.OnRole<TreasureBoxInfoReq>(OnTreasureBoxInfo);
            server.OnRole<GiftPackHasNewSateReq>((c, role, req) => c.Send(new GiftPackHasNewSateRsp { bNewGift = c.World.GiftPacks.Any(id => role.CountOf(id) > 0) }));
        }

        /// <summary>
        /// The role's mails, oldest first, with the hours each has left; expired ones are left out.
        /// </summary>
        static void OnGetRoleMailList(Connection c, Role role, GetRoleMailListReq req)
        {
            List<MailBriefBody> mails = new List<MailBriefBody>();
            foreach (Mail mail in role.Mails.OrderBy(m => m.Sent))
            {
                int hoursLeft = mail.ValidHours - (int)(DateTime.Now - mail.Sent).TotalHours;
                if (hoursLeft <= 0)
                {
                    continue;
                }
                MailBriefBody body = new MailBriefBody
                {
                    mailItemId = mail.Id,
                    senderName = mail.Sender,
                    mailTitle = mail.Title,
                    contents = mail.Contents,
                    time = mail.Sent.ToString("yyyy-MM-dd HH:mm"),
                    validDuration = hoursLeft,
                };
                if (mail.Items.Count > 0 || mail.Resources.Count > 0)
                {
                    body.attacher = new MailAttacherBody
                    {
                        gameItems = mail.Items.Count > 0 ? mail.Items.ToArray() : null,
                        resources = mail.Resources.Count > 0 ? mail.Resources.ToArray() : null,
                    };
                }
                mails.Add(body);
            }
            GetRoleMailListRsp rsp = new GetRoleMailListRsp { mailMaxCount = c.World.MailMaxCount };
            // An empty list would reach the client as a null entry.
            if (mails.Count > 0)
            {
                rsp.mails[c.World.ZoneId] = mails;
            }
            c.Send(rsp);
        }

        static void OnSuitStateList(Connection c, Role role, SuitStateListReq req)
        {
            c.Send(new SuitStateListRsp { sates = c.World.SuitStates(role) });
        }

        static void OnTreasureBoxInfo(Connection c, Role role, TreasureBoxInfoReq req)
        {
            c.Send(TreasureBoxHandlers.Info(c.World, role));
        }
    }
}
