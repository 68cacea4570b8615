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

    public List<GameObject> ListChips;

    public Vector3 GetRandomChipPos()
    {
        return default(Vector3);
    }

    public void SyncMoney(long total, long mine)
    {
    }

    public void UpdateBetMoney(long total, long mine)
    {
    }

    public void resetUI()
    {
    }

    public void userCancelBet(UserModel user)
    {
    }

    public void userDoubleBet(UserModel user)
    {
    }

    public void showResultMatch(bool win, GameObject target)
    {
    }

    public void TaiXiuCancelBet(bool flag)
    {
    }

    public void NotifiSell(string msg)
    {
    }

    public IEnumerator DealerLoseChipAnimation(GameObject target)
    {
        yield break;
    }
}
