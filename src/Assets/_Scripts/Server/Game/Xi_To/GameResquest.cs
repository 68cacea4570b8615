/// <summary>
/// Gives names to three numeric codes of the game: 3, 4 and 5.
/// </summary>
public enum GameResquest
{
    PLAY_GAME_RESULT = 3,
    JOIN_TURN = 4,
    MATCH_END = 5,
}
