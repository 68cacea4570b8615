/*
 * Holds one player's cards and result in an XiTo hand. It is filled from a turn response by
 * PasterData or from a match-end response by PasterDataMatchEnd, and the two methods read
 * ForcusCards and CardType from swapped keys.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class XiToTurnUser
{

	[SerializeField]
	public int Uid;
	[SerializeField]
	public long Cash;
	[SerializeField]
	public bool IsFold;
	[SerializeField]
	public bool OutGame;
	[SerializeField]
	public long WinMoney;
	[SerializeField]
	public string cards = string.Empty;
	[SerializeField]
	public string ForcusCards = string.Empty;
	[SerializeField]
	public int CardType = -1;
	public XiToTurnUser ()
	{

	}

	/// <summary>
	/// When an optional key is absent, ForcusCards resets to empty and CardType to -1, so nothing
	/// carries over from an earlier response. IsFold, OutGame and WinMoney are not touched.
	/// </summary>
	public void PasterData (System.Collections.IDictionary respone)
	{
		Uid = int.Parse (respone ["3"].ToString ());
		cards = respone ["c"].ToString ();
		Cash = long.Parse (respone ["5"].ToString ());
		if (respone ["d"] != null) {
			ForcusCards = respone ["d"].ToString ();
		} else {
			ForcusCards = string.Empty;
		}
		if (respone ["e"] != null) {
			CardType = short.Parse (respone ["e"].ToString ());
		} else {
			CardType = -1;
		}

	}

	/// <summary>
	/// Here "e" holds ForcusCards and "d" holds CardType, the reverse of PasterData. "3", "c", "5",
	/// "b", "a" and "6" are required.
	/// </summary>
	public void PasterDataMatchEnd (System.Collections.IDictionary respone)
	{
		Uid = int.Parse (respone ["3"].ToString ());
		cards = respone ["c"].ToString ();
		Cash = long.Parse (respone ["5"].ToString ());
		IsFold = short.Parse (respone ["b"].ToString ()) == 1;
		OutGame = short.Parse (respone ["a"].ToString ()) == 1;
		WinMoney = long.Parse (respone ["6"].ToString ());
		if (respone ["e"] != null) {
			ForcusCards = respone ["e"].ToString ();
		} else {
			ForcusCards = string.Empty;
		}
		if (respone ["d"] != null) {
			CardType = short.Parse (respone ["d"].ToString ());
		} else {
			CardType = -1;
		}
	}
}
