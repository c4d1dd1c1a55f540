/// <summary>
/// Reward kinds, with SimplyReward as the zero default.
/// </summary>
public enum DailySingnRewardType
{
	SimplyReward,
	SignInRewardBox
}
