/*
 * Turns one XiTo betting-turn response into fields for the current and next player, the bet limits
 * and the fold state. Optional keys are read only when present; "3", "5" and "b" are parsed
 * unconditionally.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class XiToTurnModel
{

	[SerializeField]
	public long TotalBet;
	[SerializeField]
	public int CurID;
	[SerializeField]
	public long MinBet;
	[SerializeField]
	public long MaxBet;
	[SerializeField]
	public long Money;
	[SerializeField]
	public long CurBet;
	[SerializeField]
	public int BetType;
	[SerializeField]
	public long Cash;
	[SerializeField]
	public bool IsFold;
	[SerializeField]
	public int NextID = -1;
	public XiToTurnModel ()
	{
		
	}

	/// <summary>
	/// BetType is parsed before the fold flag, so a fold overrides it. "b"="2" with "c"="1" leaves
	/// BetType at -1, while "c"="0" keeps it at 2. NextID stays -1 if "d" never arrives.
	/// </summary>
	public void PasterData (System.Collections.IDictionary respone)
	{
		
		CurID = int.Parse (respone ["3"].ToString ());
		if (respone ["d"] != null) {
			NextID = int.Parse (respone ["d"].ToString ());
		}


		if (respone ["6"] != null) {
			Money = long.Parse (respone ["6"].ToString ());
		}
		if (respone ["e"] != null) {
			MinBet = long.Parse (respone ["e"].ToString ());
		}
		if (respone ["f"] != null) {
			MaxBet = long.Parse (respone ["f"].ToString ());
		}
		if (respone ["g"] != null) {
			CurBet = long.Parse (respone ["g"].ToString ());
		}
		if (respone ["h"] != null) {
			TotalBet = long.Parse (respone ["h"].ToString ());
		}
		Cash = long.Parse (respone ["5"].ToString ());
		BetType = short.Parse (respone ["b"].ToString ());
		if (respone ["c"] != null) {
			IsFold = short.Parse (respone ["c"].ToString ())==1;
			if (IsFold) {
				BetType = -1;
		
			}
		}
	}
}
