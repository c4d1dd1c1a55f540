/// <summary>
/// Character movement and posture states, with Stand as the zero default.
/// </summary>
public enum CharacterState
{
	Stand,
	Walk,
	Run,
	Sit
}
