/// <summary>
/// Module ids grouped into numbered blocks starting at 10, 20 and 30; MoudleNull and Null are
/// aliases of None and equal 0.
/// </summary>
public enum GameMoudle
{
	None,
	GiftExchange,
	TreasureBox,
	Vip,
	Evaluate,
	Sociaty,
	Novice,
	Gm,
	Debug,
	Manufacture = 10,
	Make,
	Colouration,
	Evolution,
	Resolve,
	Mall = 20,
	MysteryMall,
	PK = 21,
	Election = 22,
	Friends,
	Quest,
	Achievement,
	Match,
	Guild = 30,
	GuildInfo,
	GuildMap,
	GuildManage,
	GuildActivity,
	GuildBoard,
	GuildMall,
	Recharge,
	Share,
	MoudleNull = None,
	Null = None
}
