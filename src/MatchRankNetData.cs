/*
 * Holds the latest leaderboard. SerializerNetData clears both lists and refills them from the
 * PkLeaderboardInfo payload, so each update replaces the earlier data instead of appending to it.
 */
using System.Collections.Generic;
using Protocols;


public class MatchRankNetData : NetDataBase
{
	public List<RankEx> Ranks = new List<RankEx>();
	public List<RankEx> Friends = new List<RankEx>();

	public override void SerializerNetData(VersionProto info)
	{
		Ranks.Clear();
		Friends.Clear();

		var racks = info.data as PkLeaderboardInfo;
		Ranks.AddRange(racks.ranks);
		Friends.AddRange(racks.friendRanks);
	}
}
