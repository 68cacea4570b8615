/*
 * Tracks one betting pot: the chips on it, the running totals for everyone and for the local
 * player, and the sell popup. Cancel and double find the chips by owner uid and pass the money
 * change through MoveBet, which updates the pot totals and the player's balance together. resetUI
 * and showResultMatch clear the chips between rounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PotBetController : MonoBehaviour
{
    public int PotId;

    public string MatchId;

    public GameObject BetArea;

    public GameObject PopupSell;

    public Text TotalMoney;

    public Text MyMoney;

    public Text TxtSell;

    public GameObject WinLight;

    public List<GameObject> ListChips;

    // the money bet on the pot by everyone, and by me
    private long total;

    /// <summary>
    /// Both totals change only through SyncMoney, which keeps the labels matching them.
    /// </summary>
    private long mine;

    public Vector3 GetRandomChipPos()
    {
        // Random.Range with ints excludes its maximum, so each offset runs from -40 to 40.
        return BetArea.transform.position + new Vector3(UnityEngine.Random.Range(-40, 41), UnityEngine.Random.Range(-40, 41), 0);
    }

    public void SyncMoney(long total, long mine)
    {
        this.total = total;
        this.mine = mine;
        TotalMoney.text = MPHelper.FormatGameMoney(total);
        MyMoney.text = MPHelper.FormatGameMoney(mine);
    }

    public void UpdateBetMoney(long total, long mine)
    {
        // Adds deltas to the totals: total 500 and mine 0 plus (200, 200) gives 700 and 200.
        SyncMoney(this.total + total, this.mine + mine);
    }

    public void resetUI()
    {
        TaiXiuCancelBet(true);
        WinLight.SetActive(false);
        PopupSell.SetActive(false);
        TxtSell.text = string.Empty;
        SyncMoney(0, 0);
    }

    // The player's chips leave the pot and their money goes back to the player.
    public void userCancelBet(UserModel user)
    {
        long money = 0;
        // FindAll builds a separate list, so chips can be removed from ListChips inside the loop.
        foreach (GameObject chip in ListChips.FindAll(c => c.GetComponent<ChipMoveController>().Uid == user.Uid))
        {
            money += chip.GetComponent<ChipMoveController>().Money;
            ListChips.Remove(chip);
            Destroy(chip);
        }
        // The negative amount takes the money off the pot and, through MoveBet, gives it back to
        // the player.
        MoveBet(user, -money);
    }

    // Each of the player's chips on the pot is bet once more.
    public void userDoubleBet(UserModel user)
    {
        long money = 0;
        foreach (GameObject chip in ListChips.FindAll(c => c.GetComponent<ChipMoveController>().Uid == user.Uid))
        {
            money += chip.GetComponent<ChipMoveController>().Money;
            GameObject copy = Instantiate(chip);
            copy.transform.SetParent(BetArea.transform);
            ListChips.Add(copy);
        }
        // The amount added equals what the player already had on the pot, so 300 in chips becomes
        // 600.
        MoveBet(user, money);
    }

    private void MoveBet(UserModel user, long money)
    {
        // Only the local player's bets count in mine.
        UpdateBetMoney(money, user.Uid == BaseGameController.myPlayer.Uid ? money : 0);
        user.Money -= money;
        user.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerMoney(user);
    }

    // the pot the dealer sells: buy it
    public void BuyPotAction()
    {
        PopupSell.SetActive(false);
        UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerBuyPot(MatchId, PotId, 2));
    }

    public void showResultMatch(bool win, GameObject target)
    {
        WinLight.SetActive(win);
        foreach (GameObject chip in ListChips)
        {
            if (!win)
            {
                // On a loss each chip flies to the target; win or lose, every chip is destroyed a
                // second later, while the list empties at once.
                chip.GetComponent<ChipMoveController>().moveChipFromPointToPoint(chip.transform.position, target.transform.position, 0);
            }
            Destroy(chip, 1f);
        }
        ListChips.Clear();
    }

    public void TaiXiuCancelBet(bool flag)
    {
        if (flag)
        {
            foreach (GameObject chip in ListChips)
            {
                Destroy(chip);
            }
            ListChips.Clear();
        }
    }

    public void NotifiSell(string msg)
    {
        PopupSell.SetActive(false);
        TxtSell.text = msg;
    }

    public IEnumerator DealerLoseChipAnimation(GameObject target)
    {
        yield break;
    }
}
