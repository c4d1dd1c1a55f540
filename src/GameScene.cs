/// <summary>
/// Scene ids counting up from None at 0, with explicit jumps at NoviceGuideSp 12 and TreasureBox
/// 15.
/// </summary>
public enum GameScene
{
	None,
	ThirdLogin,
	Hall,
	Bag,
	Mall,
	Grade,
	Scenario,
	Match,
	Map,
	PlayerInfo,
	BoyFriend,
	NoviceGuideSp = 12,
	Mail,
	TreasureBox = 15,
	Election,
	ArtMain,
	MatchMall,
	Evolution,
	ClothManufacture,
	ClothColouration,
	ArtMainNew,
	Wardrobe,
	Friends,
	Achievement,
	Sociaty,
	TreasureBoxMall,
	Resolve
}
