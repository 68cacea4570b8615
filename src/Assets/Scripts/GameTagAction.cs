/// <summary>
/// Thirteen tags numbered 0 to 12 in order, from TagTop to TagHelp.
/// </summary>
public enum GameTagAction
{
    TagTop = 0,
    TagSetting = 1,
    TagNotification = 2,
    TagMoney = 3,
    TagMessages = 4,
    TagFriends = 5,
    TagFreeChip = 6,
    TagFacebookFanpage = 7,
    TagEvent = 8,
    TagCashOut = 9,
    TagMyProfile = 10,
    TagMoveMoney = 11,
    TagHelp = 12,
}
