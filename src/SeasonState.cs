/// <summary>
/// Three season states; ACTIVE is value zero, the default.
/// </summary>
public enum SeasonState
{
    ACTIVE, COMINGSOON, EXPIRED
}
