/*
 * Fills the out-of-match player panel from a UserModel. The money can be refreshed on its own,
 * with the same grouped formatting as the in-game seats, without reloading the name, level or
 * avatar.
 */
using UnityEngine;
using UnityEngine.UI;

// The player's panel outside a match: name, money, level and avatar.
public class OutGamePlayerController : MonoBehaviour
{
    public Text PlayerName;

    public Text PlayerMoney;

    public Text PlayerLevel;

    public Image PlayerAvatar;

    public void LoadPlayerData(UserModel user)
    {
        PlayerName.text = user.UserName;
        PlayerLevel.text = user.Level.ToString();
        PlayerAvatar.sprite = Resources.Load<Sprite>("Image/Avatar/" + user.Avatar);
        UpdatePlayerMoney(user);
    }

    public void UpdatePlayerMoney(UserModel user)
    {
        PlayerMoney.text = MPHelper.FormatGameMoney(user.Money);
    }
}
