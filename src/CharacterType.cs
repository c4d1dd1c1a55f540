/// <summary>
/// Eight kinds of character model, with Player at 0.
/// </summary>
public enum CharacterType
{
	Player,
	FemaleNpc,
	Pet,
	CommonNpc,
	MaleNpc,
	MaleNpc2,
	MaleNpc3,
	FemaleModel
}
