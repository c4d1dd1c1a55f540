/// <summary>
/// System tip kinds, numbered 0 to 2.
/// </summary>
public enum ESystemTipsType
{
	TipsIntimacy,
	TipsUnlockBoyFriend,
	TipsGatherCG
}
