/*
 * Wire shapes for a role's mail: a brief per mail with an optional attachment, the list request
 * and reply, a push for one new mail, and read, send and list-update messages with no fields,
 * whose meaning lies in their ProtoID alone. MailBriefBody and ManagerIdentityBody travel only
 * nested in bodies, since Protocol accepts only a ProtoBody as a frame's body.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailBriefBody
    {
        [ProtoMember(1)]
        public long mailItemId;

        [ProtoMember(2)]
        public string senderName;

        [ProtoMember(3)]
        public string mailTitle;

        [ProtoMember(4)]
        public string contents;

        [ProtoMember(5)]
        public string time;

        [ProtoMember(6)]
        public int validDuration;

        /// <summary>
        /// This field has no initializer, so it stays null when the sender leaves it unset; readers
        /// must check it before reaching the game items or resources.
        /// </summary>
        [ProtoMember(7)]
        public MailAttacherBody attacher;
    }

    [ProtoContract]
    public class GetRoleMailListReq : ProtoBody
    {
        [ProtoMember(1)]
        public ManagerIdentityBody managerId;
    }

    [ProtoContract]
    public class GetRoleMailListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int mailMaxCount;

        /// <summary>
        /// Mails are grouped into lists under an int key. The initializer means a new reply starts
        /// with an empty dictionary rather than null.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, List<MailBriefBody>> mails = new Dictionary<int, List<MailBriefBody>>();
    }

    [ProtoContract]
    public class ReceivedMailNtf : ProtoBody
    {
        [ProtoMember(1)]
        public MailBriefBody MailItem;
    }

    [ProtoContract]
    public class MailListUpdateNtf : ProtoBody
    {
    }

    [ProtoContract]
    public class ReadMailReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ReadMailRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class SendMailReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SendMailRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class OpenQuestionnaireReq : ProtoBody
    {
        [ProtoMember(1)]
        public long QuestionnaireId;
    }
}
