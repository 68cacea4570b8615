/*
 * Holds match state parsed from server dictionaries keyed by single letters. pasterDataMatch reads
 * the playing flag, pot strings, dealer and history, then splits the '#'-separated strings into
 * arrays. pasterDataSyncBetMoney rebuilds ListPot from the "b" list. Initcommon resets the dealer
 * and seeds pots 1 to 6 with zero bets.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
public class BauCuaComponentData {
	[SerializeField]
	public bool IsPlaying;
	[SerializeField]
	public int JoinZone;
	[SerializeField]
	public string Potall;
	[SerializeField]
	public string Pot;
	[SerializeField]
	public int DealerId;
	[SerializeField]
	public string history;
	[SerializeField]
	public string[] HistoryValue;
	[SerializeField]
	public string[] PotallValue;
	[SerializeField]
	public string[] PotValue;
	[SerializeField]
	public int MatchStatus; //1: new match; 2: on going
	[SerializeField]
	public int LastdealerID;

	public Dictionary<int, PotModel> ListPot = new Dictionary<int, PotModel>();

	public void pasterDataMatch(IDictionary respone)
	{
		IsPlaying = short.Parse(respone["e"].ToString()) == 1;
		Potall =  respone["y"].ToString();
		Pot =  respone["x"].ToString();
		DealerId = int.Parse(respone["m"].ToString()); 
		history = respone["p"].ToString();
		// MatchStatus is only raised to 2 here. When the match is not playing, it keeps its
		// earlier value, such as the 1 set by Initcommon.
		if(IsPlaying)
		{
			MatchStatus = 2;
		}
		string[] delimiterChars = { "#" };
        // Empty entries are dropped, so "3#5##2#" gives {"3","5","2"}.
        HistoryValue = history.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
		PotallValue = Potall.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
		PotValue = Pot.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
	}
	public void pasterDataSyncBetMoney(IDictionary respone)
	{
		IList temp = (IList)respone["b"];
		// The dictionary is cleared first, so pots missing from the reply disappear, including
		// those seeded by Initcommon.
		ListPot.Clear();
		for (int i = 0; i < temp.Count; i++) {
            IDictionary item = (IDictionary)temp[i];
            PotModel potModel = new PotModel();
            potModel.PotID = int.Parse(item["7"].ToString());
            potModel.PotTotalBet = long.Parse(item["6"].ToString());
            potModel.PotPlayerBet = long.Parse(item["5"].ToString());
            ListPot[potModel.PotID] = potModel;
        }
	}

	public void Initcommon() {

            DealerId = 0;

        MatchStatus = 1;
        // Create pot container for UI
        for (int i = 1; i <= 6; i++)
        {
            PotModel potModel = new PotModel();
            potModel.PotID = i;
            potModel.PotTotalBet = 0;
            potModel.PotPlayerBet = 0;
            ListPot[potModel.PotID] = potModel;
        }
    }

}
