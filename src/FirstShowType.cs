/// <summary>
/// Categories for a first showing, with None at zero and the others from 1.
/// </summary>
public enum FirstShowType
{
	None,
	Closet,
	Suit,
	Material,
	Item
}
