/// <summary>
/// Numeric ids for four of the games, matching MPHelper's switch cases 1, 2, 4 and 8.
/// </summary>
public enum MPGameId
{
    BACAY = 1,
    XITO = 2,
    PHOM = 4,
    TLMN = 8,
}
