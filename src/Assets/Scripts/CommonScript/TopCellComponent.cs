/*
 * setDataTopUser writes the rank, name, level and money texts from a TopUserModel and keeps that
 * user's Id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopCellComponent : MonoBehaviour
{
    [SerializeField]
    private Text TxtRank;
    [SerializeField]
    private Text UserName;
    [SerializeField]
    private Text Level;
    [SerializeField]
    private Text Money;
    [SerializeField]
    public int Id;

    public void setDataTopUser(TopUserModel userData)
    {
        TxtRank.text = userData.Rank.ToString();
        UserName.text = userData.UserName;
        // A user at level 7 shows as "Level 7".
        Level.text = "Level " + userData.Level;
        Money.text = MPHelper.FormatMoney(userData.Money);
        Id = userData.Id;
    }
}
