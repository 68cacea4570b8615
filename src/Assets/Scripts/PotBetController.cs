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
        return BetArea.transform.position + new Vector3(UnityEngine.Random.Range(-40, 41), UnityEngine.Random.Range(-40, 41), 0);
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
        foreach (GameObject chip in ListChips)
        {
            if (!win)
            {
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
    }

    public IEnumerator DealerLoseChipAnimation(GameObject target)
    {
        yield break;
    }
}
