/// <summary>
/// A single value, ALL_FOLD_IN, fixed at 3.
/// </summary>
public enum PokerPlayType
{
    ALL_FOLD_IN = 3,
}
