/// <summary>
/// Picks a hand, with RightHand at 0 and therefore the default.
/// </summary>
public enum BodyPart
{
	RightHand,
	LeftHand
}
