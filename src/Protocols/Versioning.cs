/*
 * Defines the contracts for requesting and returning version data: GetVersionDataRsp wraps a
 * VersionProto, which pairs a version string with a VersionDataInfo payload.
 */
using ProtoBuf;
using static Protocols.Error;

namespace Protocols
{
	// 版本 协议体
	[ProtoContract]
	public class VersionProto
	{
		[ProtoMember(1)]
		public string version;
		
		[ProtoMember(2)]
		public VersionDataInfo data;
	}
	
	[ProtoContract]
	public class GetVersionDataReq : ProtoBody
	{
		[ProtoMember(1)]
		public string tag;

		// 某版本信息
		[ProtoMember(2)]
		public string version;
	}
	
	/// <summary>
	/// Tags 101 to 103 let the data field carry a BoyfriendInfo, PackageInfo or PkLeaderboardInfo
	/// subtype.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(101, typeof(BoyfriendInfo))]
	[ProtoInclude(102, typeof(PackageInfo))]
	[ProtoInclude(103, typeof(PkLeaderboardInfo))]
	public class VersionDataInfo : ProtoBody
	{
	}

	[ProtoContract]
	public class GetVersionDataRsp : ProtoBody
	{
		[ProtoMember(1)]
		public string tag;

		// 某版本信息
		[ProtoMember(2)]
		public string version;
		
		[ProtoMember(3)]
		public VersionProto data;
	}
}
