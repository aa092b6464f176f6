/// <summary>
/// Tutorial stages; StandBy is value zero, the default.
/// </summary>
public enum TutorialStage
{
    StandBy,
    SwipeDown,
    SwipeUp,
    OnHead
}
