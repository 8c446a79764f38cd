/// <summary>
/// Eleven game-flow states; Menu is 0 and therefore the default value.
/// </summary>
public enum ST_State {
	Menu,
	Welcome,
	Tutorial,
	StartChallenge,
	RoundStart,
	DuelTimeEarly,
	DuelTime,
	RoundFinished,
	GameOver,
	ReadingScore,
	HighScore
}
