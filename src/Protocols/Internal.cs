/*
 * Defines protobuf-net message contracts exchanged between servers: registration, heartbeats,
 * module load and unload, player online, offline and state changes, name updates, ping and pong,
 * logs and performance reports. All of them derive from ProtoBody. Each field's ProtoMember number
 * is its wire tag, so renumbering breaks compatibility with peers still using the old numbers.
 * Some constructors pre-allocate collections so handlers can add to them without a null check.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Protocols;


namespace Protocols
{
	/// <summary>
	/// 服务器之间内部通讯协议
	/// </summary>
	[ProtoContract]
	public class ProtoConcrete1: ProtoBody
	{
		/// <summary>
		/// ProtoConcrete1, 2 and 3 share an identical two-int layout, so only the type tells them
		/// apart.
		/// </summary>
		[ProtoMember(1)]
		public int param1;
		
		[ProtoMember(2)]
		public int param2;
	}
	
	[ProtoContract]
	public class ProtoConcrete2 : ProtoBody
	{
		[ProtoMember(1)]
		public int param1;
		
		[ProtoMember(2)]
		public int param2;
	}
	
	[ProtoContract]
	public class ProtoConcrete3 : ProtoBody
	{
		[ProtoMember(1)]
		public int param1;
		
		[ProtoMember(2)]
		public int param2;
	}
	
	/// <summary>
	/// Has no members of its own, so it adds no fields to the body.
	/// </summary>
	[ProtoContract]
	public class ServerRegisterReq: ProtoBody
	{
	}
	
	[ProtoContract]
	public class ServerRegisterRsp: ProtoBody
	{
		[ProtoMember(1)]
		public uint serverID;
	}
	
	[ProtoContract] 
	public class HeartbeatNtf: ProtoBody
	{
		[ProtoMember(1)]
		public uint serverID;
		
		[ProtoMember(2)]
		public ulong balance;
		
		[ProtoMember(3)]
		public ulong sectionLow;
		
		[ProtoMember(4)]
		public ulong sectionHi;
	}
	
	[ProtoContract]
	public class ServerLoadModule: ProtoBody
	{
		/// <summary>
		/// ServiceType and ModuleId are single bytes, each limited to 0 through 255;
		/// ServerUnloadModule uses the same layout.
		/// </summary>
		[ProtoMember(1)]
		public byte ServiceType;
		
		[ProtoMember(2)]
		public byte ModuleId;
	}
	
	[ProtoContract]
	public class ServerUnloadModule: ProtoBody
	{
		[ProtoMember(1)]
		public byte ServiceType;
		
		[ProtoMember(2)]
		public byte ModuleId;
	}
	
	[ProtoContract]
	public class PlayerOnlineNtf: ProtoBody
	{
		[ProtoMember(1)]
		public ulong RoleID;
		
		[ProtoMember(2)]
		public uint gateAddress;
		
		[ProtoMember(3)]
		public uint sessionId;
		
		[ProtoMember(4)]
		public string name;
		
		[ProtoMember(5)]
		public Dictionary<string, byte[]> actorData;
		
		[ProtoMember(6)]
		public int gmlevel;
		
		[ProtoMember(7)]
		public DateTime CreateRoleTime;
		
		/// <summary>
		/// Allocates actorData and sets CreateRoleTime to DateTime.MinValue, so a fresh message has
		/// an empty map and the earliest possible date rather than null contents.
		/// </summary>
		public PlayerOnlineNtf()
		{
			actorData = new Dictionary<string, byte[]>();
			CreateRoleTime = DateTime.MinValue;
		}
	}
	
	/// <summary>
	/// Has the same fields as the holding notifications plus name, which takes tag 4 and pushes
	/// gateAddress and sessionId to 5 and 6, so tags differ between these messages even where the
	/// names match.
	/// </summary>
	[ProtoContract]
	public class PlayerOfflineNtf : ProtoBody
	{
		[ProtoMember(1)]
		public string account;

		[ProtoMember(2)]
		public ushort platform;
		
		[ProtoMember(3)]
		public ulong RoleID;

		[ProtoMember(4)]
		public string name;
		
		[ProtoMember(5)]
		public uint gateAddress;

		[ProtoMember(6)]
		public uint sessionId;
	}

    /// <summary>
    /// PlayerHoldingOrStandByNtf and PlayerHoldingToGamingNtf have the same five fields and tags.
    /// </summary>
    [ProtoContract]
    public class PlayerHoldingOrStandByNtf : ProtoBody
    {
        [ProtoMember(1)]
        public string account;

        [ProtoMember(2)]
        public ushort platform;

        [ProtoMember(3)]
        public ulong RoleID;

        [ProtoMember(4)]
        public uint gateAddress;

        [ProtoMember(5)]
        public uint sessionId;
    }

    [ProtoContract]
    public class PlayerHoldingToGamingNtf : ProtoBody
    {
		[ProtoMember(1)]
        public string account;

        [ProtoMember(2)]
        public ushort platform;

        [ProtoMember(3)]
        public ulong RoleID;

        [ProtoMember(4)]
        public uint gateAddress;

        [ProtoMember(5)]
        public uint sessionId;
    }

    [ProtoContract]
	public class PlayerNameUpdateNtf : ProtoBody
	{
		[ProtoMember(1)]
		public ulong RoleID;
		
		[ProtoMember(2)]
		public string name;
	}
	
	[ProtoContract]
	public class ServerClosedNtf: ProtoBody
	{
	}

	[ProtoContract]
	public class RegisterModuleMsgReciever: ProtoBody
	{
		/// <summary>
		/// Module ids are bytes here, as in ServerLoadModule, so the array holds one id per
		/// element.
		/// </summary>
		[ProtoMember(1)]
		public byte[] moduleIDList;
	}
	
	[ProtoContract]
	public class ServerPing: ProtoBody
	{
		[ProtoMember(1)]
		public byte mode;//0 是不需要返回的直接ping 1是需要返回的ping
		
		[ProtoMember(2)]
		public string echo;
	}
	
	[ProtoContract]
	public class ServerPong: ProtoBody
	{
		[ProtoMember(1)]
		public uint from;
		
		[ProtoMember(2)]
		public string echo;
	}
	
	[ProtoContract]
	public class ServerLog: ProtoBody
	{
		[ProtoMember(1)]
		public int gameId;
		
		[ProtoMember(2)]
		public ushort zoneId;
		
		[ProtoMember(3)]
		public ushort logicDbType;
		
		[ProtoMember(4)]
		public int level;
		
		[ProtoMember(5)]
		public string module;
		
		[ProtoMember(6)]
		public string message;
		
		[ProtoMember(7)]
		public DateTime t;
	}
	
	[ProtoContract]
	public class ServerPerformance: ProtoBody
	{
		[ProtoMember(1)]
		public double cpuUseRate;//cpu占用%

		[ProtoMember(2)]
		public Int64 memory;
		
		[ProtoMember(3)]
		public Int64 serverSumSendPacket;//服务器总发送包数量
		
		[ProtoMember(4)]
		public Int64 serverSumSendBytes;//服务器总发送字节数
		
		[ProtoMember(5)]
		public Int64 serverSumReceivePacket;//服务器总接收包数
		
		[ProtoMember(6)]
		public Int64 serverSumReceiveBytes;//服务器总接收字节数
		
		[ProtoMember(7)]
		public Int64 serverSecondsSendPacket;//服务器当前发送包频率,包/秒
		
		[ProtoMember(8)]
		public Int64 serverSecondsSendBytes;//服务器当前发送字节频率,字节/秒
		
		[ProtoMember(9)]
		public Int64 serverSecondsReceivePacket;//服务器当前接收包频率,包/秒
		
		[ProtoMember(10)]
		public Int64 serverSecondsReceiveBytes;//服务器当前接收字节频率,字节/秒 
		
		[ProtoMember(11)]
		public Dictionary<string, Int64> serverSendPacketSortMap;//key=模块 value=模块包数量
		
		[ProtoMember(12)]
		public Dictionary<string, Int64> serverSendBytesSortMap;//key=模块 value=模块字节数
		
		[ProtoMember(13)]
		public Dictionary<string, Int64> serverReceivePacketSortMap;//key=模块 value=模块包数量
		
		[ProtoMember(14)]
		public Dictionary<string, Int64> serverReceiveBytesSortMap;//key=模块 value=模块字节数
		
		[ProtoMember(15)]
		public Dictionary<string, Int64> scriptMap;
		
		/// <summary>
		/// Allocates all five per-module maps so a report can be filled with Add or indexers
		/// without null checks.
		/// </summary>
		public ServerPerformance()
		{
			serverSendPacketSortMap = new Dictionary<string, Int64>();
			serverSendBytesSortMap = new Dictionary<string, Int64>();
			serverReceivePacketSortMap = new Dictionary<string, Int64>();
			serverReceiveBytesSortMap = new Dictionary<string, Int64>();
			scriptMap = new Dictionary<string, Int64>();
		}
	}

}
