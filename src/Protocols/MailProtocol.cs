/*
 * Defines the protobuf-net wire contracts for mail: a brief record and its detailed subtype, a
 * role's mail-list query with two preset-mail subtypes, and the result of deleting a preset mail
 * item.
 */
using System;
using ProtoBuf;
using static Protocols.Error;

namespace Protocols
{
	// 邮件简略信息. 
	// 获取邮件列表时, 客户端只知道邮件的简略信息.
	// 当需要了解邮件的详细信息时, 请求邮件详细信息
	[ProtoContract]
	[ProtoInclude(100, typeof(MailInfo))]
	public class MailBriefInfo : ProtoBody
	{
		// 邮件ID
		[ProtoMember(1)]
		public long mailBodyId;
		
		// 邮件所属池类型
		[ProtoMember(2)]
		public byte mailItemType;

		// 发件人
		[ProtoMember(3)]
		public string senderName;
		
		// 寄件时间
		[ProtoMember(4)]
		public DateTime sentTime;
		
		// 邮件过期时间
		[ProtoMember(5)]
		public DateTime expiredTime;
		
		// 标题
		[ProtoMember(6)]
		public string title;
		
		// 邮件正文
		[ProtoMember(7)]
		public string content;
		
		// 附件体
		[ProtoMember(8)]
		public MailAttacherBody attacher;
		
		// 发送者唯一ID
		[ProtoMember(9)]
		public ulong sendId;
	}

	/// <summary>
	/// Adds per-recipient state to the brief record; protobuf-net nests these fields under tag 100
	/// of the base, so tags 1 to 7 here do not clash with the base's 1 to 9.
	/// </summary>
	[ProtoContract]
	public class MailInfo : MailBriefInfo
	{
		// 邮件UID
		[ProtoMember(1)]
		public long mailItemId;
		
		// 邮件状态
		[ProtoMember(2)]
		public byte status;
		
		// 是否有未领取的附加物
		[ProtoMember(3)]
		public bool hasAttacher;
		
		// 删除标志
		[ProtoMember(4)]
		public bool isDeleted;

		// 是否提取了邮件附件
		[ProtoMember(5)]
		public bool IsDrawAttachedItems;

		// 邮件有效期
		[ProtoMember(6)]
		public bool isExpired;

		// 最后一次附件
		[ProtoMember(7)]
		public DateTime drawAttachTime;
	}


	// 查询邮件列表
	[ProtoContract]
	[ProtoInclude(100, typeof(QueryPreSetsMailListReq))]
	[ProtoInclude(101, typeof(DeletePreSetsMailListReq))]
	public class QueryMailListReq : ProtoBody
	{
		/// <summary>
		/// Initialized at construction so a sender can fill in the identity without creating it
		/// first.
		/// </summary>
		[ProtoMember(1)]
		public ManagerIdentityBody managerId = new ManagerIdentityBody();
		
		// 角色ID
		[ProtoMember(2)]
		public ulong roleId;
	}

	[ProtoContract]
	public class QueryPreSetsMailListReq : QueryMailListReq
	{
	}

	[ProtoContract]
	public class DeletePreSetsMailListReq : QueryMailListReq
	{
		/// <summary>
		/// This tag lives in the subtype's own nested message under base tag 101, so it does not
		/// collide with managerId.
		/// </summary>
		[ProtoMember(1)]
		public long mailItemId;
	}

	[ProtoContract]
	public class DeletePreSetsMailListRsp : ProtoBody
	{
		[ProtoMember(1)]
		public ulong roleId;

		[ProtoMember(2)]
		public ErrorID errCode;
	}
}
