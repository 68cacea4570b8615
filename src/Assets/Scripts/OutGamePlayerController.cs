using UnityEngine;
using UnityEngine.UI;

// The player's panel outside a match: name, money, level and avatar.
public class OutGamePlayerController : MonoBehaviour
{
    public Text TxtUserName;

    public Text TxtMoney;

    public Text TxtLevel;

    public Image ImgAvatar;

    public void LoadPlayerData(UserModel user)
    {
        TxtUserName.text = user.UserName;
        TxtLevel.text = user.Level.ToString();
        ImgAvatar.sprite = Resources.Load<Sprite>("Image/Avatar/" + user.Avatar);
        UpdatePlayerMoney(user);
    }

    public void UpdatePlayerMoney(UserModel user)
    {
        TxtMoney.text = MPHelper.FormatGameMoney(user.Money);
    }
}
