/*
 * Serializable holder for one history entry, filled from a response dictionary whose single-letter
 * keys map to result, time, win, bet, pot, match number and returned money.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class HistoryTXModel
{
    [SerializeField]
    public string Result;
	[SerializeField]
	public string Time;
	[SerializeField]
	public double WinMoney;
    [SerializeField]
    public double MoneyBet;
    [SerializeField]
    public int Pot;
    [SerializeField]
    public int MatchNum;
    [SerializeField]
    public string MatchID;
   
    [SerializeField]
    public double ReturnMoney;

    public HistoryTXModel()
    {

    }

    /// <summary>
    /// Every key read here must be present. The numbers go through double.Parse, short.Parse and
    /// int.Parse using the current culture and throw on malformed text. Pot is parsed as a short
    /// and then widened to int.
    /// </summary>
    public void PasterDataRespone(IDictionary resopne)
    {
        Result = resopne["d"].ToString();
		Time = resopne ["e"].ToString ();
		WinMoney = double.Parse (resopne ["b"].ToString ());
        MoneyBet = double.Parse(resopne["a"].ToString());
        Pot = short.Parse(resopne["g"].ToString());
        MatchNum = int.Parse(resopne["c"].ToString());
        ReturnMoney = double.Parse(resopne["h"].ToString());
    }


}
