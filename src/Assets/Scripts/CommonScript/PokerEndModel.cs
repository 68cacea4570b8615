/*
 * Holds one player's end-of-match result parsed from a response dictionary; every key except "d"
 * is required.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class PokerEndModel
{
    [SerializeField]
    public int Uid;
	[SerializeField]
	public string cards;
	[SerializeField]
	public string CardPlayer;

    [SerializeField]
    public long Cash;
    [SerializeField]
    public int CardType;
    [SerializeField]
    public bool IsFold;
    [SerializeField]
    public bool OutGame;

    [SerializeField]
    public long WinMoney;

    public void PasterDataMatchEnd(IDictionary respone)
    {
        
        Uid = int.Parse(respone["3"].ToString());
        cards = respone["c"].ToString();
        Cash = long.Parse(respone["5"].ToString());
        // Both flags treat only 1 as true, and any other short value gives false.
        IsFold = short.Parse(respone["b"].ToString()) == 1;
        OutGame = short.Parse(respone["a"].ToString()) == 1;
        WinMoney = long.Parse(respone["6"].ToString());
		this.CardPlayer = respone["e"].ToString();
		// CardType falls back to -1 when "d" is absent, so a response without "d" yields -1 rather
		// than 0.
		if(respone["d"] != null)
			CardType = short.Parse(respone["d"].ToString());
		else
			CardType = -1;
    }
}
