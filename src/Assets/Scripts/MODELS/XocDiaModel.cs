/*
 * Parses end-of-round and dealer-action responses for the XocDia and BauCua tables into
 * serializable objects. XocDiaEndModel and BauCuaEndModel have the same shape but read the
 * out-game flag and win amount from different keys. XocDiaCallBossModel reads spelled-out keys and
 * a list of win amounts. XocDiaActionModel builds partial UserModel entries that carry only Uid
 * and Money.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
[Serializable]
public class XocDiaEndModel
{

	[SerializeField]
	public int Uid;
	[SerializeField]
	public long Cash;

	[SerializeField]
	public bool OutGame;

	[SerializeField]
	public long WinMoney;
	public XocDiaEndModel ()
	{

		
	}


	/// <summary>
	/// "3", "5" and "a" are required. WinMoney keeps its earlier value when "b" is absent.
	/// </summary>
	public void PasterDataMatchEnd (System.Collections.IDictionary respone)
	{		
		Uid = int.Parse (respone ["3"].ToString ());
		Cash = long.Parse (respone ["5"].ToString ());	
		OutGame = short.Parse (respone ["a"].ToString ()) == 1;
		if (respone ["b"] != null) {
			WinMoney = long.Parse (respone ["b"].ToString ());		
		}
	}

}

[Serializable]
public class BauCuaEndModel
{
	
	[SerializeField]
	public int Uid;
	[SerializeField]
	public long Cash;
	
	[SerializeField]
	public bool OutGame;
	
	[SerializeField]
	public long WinMoney;
	public BauCuaEndModel ()
	{
		
		
		
	}
	
	
	/// <summary>
	/// Works like the XocDia version but reads the flag from "d" and the win amount from "e".
	/// </summary>
	public void PasterDataMatchEnd (System.Collections.IDictionary respone)
	{		
		Uid = int.Parse (respone ["3"].ToString ());
		Cash = long.Parse (respone ["5"].ToString ());	
		OutGame = short.Parse (respone ["d"].ToString ()) == 1;
		if (respone ["e"] != null) {
			WinMoney = long.Parse (respone ["e"].ToString ());		
		}
	}
	
}

[Serializable]
public class XocDiaCallBossModel
{
	
	[SerializeField]
	public int Uid;
	[SerializeField]
	public long Cash;
	
	[SerializeField]
	public bool OutGame;
	
	[SerializeField]
	public List<long> WinMoney = new List<long> ();
	public XocDiaCallBossModel ()
	{
		
		
		
	}
	
	
	/// <summary>
	/// outGame goes through bool.Parse, so "True" or "false" are accepted and "1" throws. The "22"
	/// list is required, and each entry's winMoney is appended, so a reused instance accumulates
	/// amounts.
	/// </summary>
	public void PasterDataMatchEnd (System.Collections.IDictionary respone)
	{		
		Uid = int.Parse (respone ["uid"].ToString ());
		Cash = long.Parse (respone ["30"].ToString ());	
		OutGame = bool.Parse (respone ["outGame"].ToString ());
		System.Collections.IList list_value = (System.Collections.IList)respone ["22"];
		for (int i = 0; i < list_value.Count; i++) {
			System.Collections.IDictionary item_value = (System.Collections.IDictionary)list_value [i];
			WinMoney.Add (long.Parse (item_value ["winMoney"].ToString ()));
		}
	}
	
}

[Serializable]
public class XocDiaActionModel
{

	[SerializeField]
	public int Action;
	[SerializeField]
	public int Type;
	[SerializeField]
	public string msg;
	[SerializeField]
	public List<UserModel> table_values = new List<UserModel> ();

	public XocDiaActionModel ()
	{
		
		
	}

	/// <summary>
	/// Action and msg are required and Type is optional. Without a "b" list the method returns
	/// after those three fields and leaves table_values as it was. Each list entry becomes a
	/// UserModel with only Uid and Money set, every other field at its default, appended to
	/// table_values.
	/// </summary>
	public void PasterDataDealerAction (System.Collections.IDictionary respone)
	{
		Action = short.Parse (respone ["1"].ToString ());
		msg = respone ["2"].ToString ();	
		if (respone ["a"] != null) {
			Type = short.Parse (respone ["a"].ToString ());	
		}
		if (respone ["b"] == null) {
			return;
		}
		System.Collections.IList list_value = (System.Collections.IList)respone ["b"];
		for (int i = 0; i < list_value.Count; i++) {
			System.Collections.IDictionary item_value = (System.Collections.IDictionary)list_value [i];
			UserModel user_value = new UserModel ();
			user_value.Uid = int.Parse (item_value ["3"].ToString ());
			user_value.Money = long.Parse (item_value ["5"].ToString ());
			table_values.Add (user_value);
		}


	}

}
