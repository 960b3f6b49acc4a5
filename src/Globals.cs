/// <summary>
/// Holds the game state and star count that all scripts share; the state starts at MENU.
/// </summary>
public static class Globals
{
    public enum State
    {
        MENU = 0,
        PLAYING,
        DYING,
    }

    public static State GameState = State.MENU;
    public static int StarsToDisplay;
}
