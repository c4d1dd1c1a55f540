/// <summary>
/// Top-level game states, with Login at 0 and therefore the default.
/// </summary>
public enum GameState
{
	Login,
	Hall,
	Scenario,
	Match,
	Grade,
	SelectionCompetition
}
