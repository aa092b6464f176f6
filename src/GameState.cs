/// <summary>
/// Game phases; StandBy is value zero, the default.
/// </summary>
public enum GameState
{
    StandBy,
    ShowingWord,
    OnTransition,
    OnTutorial,
    GamePaused,
    GameEnded
}
