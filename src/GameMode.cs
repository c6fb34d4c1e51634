/// <summary>
/// How a level is played. Career comes first, so a Game scene loaded directly plays career.
/// </summary>
public enum GameMode
{
    CareerMode,
    FreeMode
}
