/// <summary>
/// Seven tags numbered 0 to 6 in order, with no gaps.
/// </summary>
public enum InGameTag
{
    TagBack = 0,
    TagChat = 1,
    TagMoney = 2,
    TagNetWork = 3,
    TagInvited = 4,
    TagBackBacay = 5,
    TagSetting = 6,
}
