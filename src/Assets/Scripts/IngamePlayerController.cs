/*
 * Keeps one seat's widgets in step with the server. UpdateData fills the whole seat from a
 * UserModel and saves its uid for the profile request. The money updaters refresh parts of the
 * seat, and the match methods write bet, result and rank text that ResetUI wipes before the next
 * match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A seat at the table: the player's name, money, avatar, ready and owner marks, and what a match shows on it.
public class IngamePlayerController : MonoBehaviour
{
    /// <summary>
    /// Indexed by finishing rank 1 to 4; index 0 is empty so a rank needs no offset.
    /// </summary>
    private static readonly string[] Ranks = { "", "Nhất", "Nhì", "Ba", "Bét" };

    /// <summary>
    /// Indexed by bet type plus one, so type -1 lands on index 0 and type 5 on index 6.
    /// </summary>
    private static readonly string[] BetTypes = { "Úp bỏ", "Xem", "Theo", "Tố", "Tố hết", "Báo", "Bỏ lượt" };

    public GameObject UserUI;

    public GameObject OnHandCardView;

    public Text PlayerName;

    public Text PlayerMoney;

    public Image PlayerAvatar;

    public GameObject ReadyIcon;

    public GameObject OwnerIcon;

    public GameObject Thinking;

    public Text BetMoney;

    public Text BetStatus;

    public Text EndStatus;

    public Text MoneyChange;

    public ChatBubbleController ChatBubble;

    private int uid;

    public virtual void UpdateData(UserModel user)
    {
        uid = user.Uid;
        PlayerName.text = user.UserName;
        PlayerAvatar.sprite = Resources.Load<Sprite>("Image/Avatar/" + user.Avatar);
        OwnerIcon.SetActive(user.Owner);
        UserReady(user.Ready && !user.Owner);
        UpdatePlayerMoney(user);
        UpdateBetMoney(user);
    }

    // the avatar's button: the player's profile (67)
    public void ProfileAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetProfile(uid));
    }

    public void UpdatePlayerMoney(UserModel user)
    {
        PlayerMoney.text = MPHelper.FormatGameMoney(user.Money);
    }

    public void UpdateBetMoney(UserModel user)
    {
        // A zero or negative bet leaves the label empty rather than showing 0.
        BetMoney.text = user.MoneyBet > 0 ? MPHelper.FormatGameMoney(user.MoneyBet) : string.Empty;
    }

    // what the last match left on the seat
    public void ResetUI()
    {
        PlayerThingking(false);
        RemoveBetStatus();
        BetMoney.text = string.Empty;
        EndStatus.text = string.Empty;
        MoneyChange.text = string.Empty;
        // The hand view may carry either hand controller, so each is looked up and used only when
        // present.
        OnhandCardController hand = OnHandCardView.GetComponent<OnhandCardController>();
        if (hand != null)
        {
            hand.ClearOnHandCard();
        }
        PokerOnhandCardController cards = OnHandCardView.GetComponent<PokerOnhandCardController>();
        if (cards != null)
        {
            cards.OpenCardEndGame(string.Empty);
        }
    }

    public void PlayerChat(string msg)
    {
        ChatBubble.ShowChatMsg(msg);
    }

    public void PlayerThingking(bool isThinking)
    {
        Thinking.SetActive(isThinking);
    }

    public void EndgameStatus(long money)
    {
        // Only the sign counts: 250 and -1 give the win and loss texts, and 0 gives the draw text.
        EndStatus.text = money > 0 ? "Thắng" : money < 0 ? "Thua" : "Hòa";
    }

    public void EndgameStatus(XiToTurnUser endUserData)
    {
        EndgameStatus(endUserData.WinMoney);
    }

    public void ShowMoney(double money)
    {
        // 1500 shows +1.500; a negative keeps the formatter's own minus.
        MoneyChange.text = (money > 0 ? "+" : string.Empty) + MPHelper.FormatGameMoney(money);
    }

    // -1 fold, 0 check, 1 call, 2 raise, 3 all-in, 4 one card left (báo), 5 pass
    public void UpdateBetStatus(int betType)
    {
        // A type outside -1 to 5 falls outside the array and throws.
        BetStatus.text = BetTypes[betType + 1];
    }

    public void RemoveBetStatus()
    {
        BetStatus.text = string.Empty;
    }

    public void resetBetType()
    {
        RemoveBetStatus();
    }

    public void ShowLiengEndPoint(int point)
    {
        EndStatus.text = point + " điểm";
    }

    // 1 to 4 the finishing rank; 100 the instant winner, 101 the others then
    public void TLMNEndRank(int rank)
    {
        // Ranks 0 to 4 read the table (0 gives empty); any other value besides 100 and 101 throws.
        EndStatus.text = rank == 100 ? "Tới trắng" : rank == 101 ? "Thua trắng" : Ranks[rank];
    }

    // 1 to 4 the rank; 200 to 202 the winner by Ù
    public void PhomEndRank(int rank)
    {
        // 200 to 202 give the Ù text and every other value past the table gives the loss text, so
        // 150 reads as a loss.
        EndStatus.text = rank < Ranks.Length ? Ranks[rank] : rank >= 200 && rank <= 202 ? "Ù" : "Thua";
    }

    public void UserReady(bool ready)
    {
        ReadyIcon.SetActive(ready);
    }
}
