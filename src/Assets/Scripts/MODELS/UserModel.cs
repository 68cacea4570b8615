/*
 * Turns server responses for the card-game screens into plain objects that Unity can serialize.
 * Each class takes a non-generic IDictionary keyed by short strings, and its Paster... method
 * converts the values into public fields. Keys read under a null check are optional: when one is
 * absent, its field keeps the value it already had. Keys read without a check must be present, or
 * calling ToString on the missing value throws. Most flags arrive as numbers and become true only
 * for 1, while a few are read with bool.Parse.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds one TienLen turn update. Fields that a response omits keep their earlier values, so a
/// reused instance mixes old and new data.
/// </summary>
[Serializable]
public class TienLenTurnModel
{
	[SerializeField]
	public int currID;
	[SerializeField]
	public bool isFight;
	[SerializeField]
	public bool isGiveUp;
	[SerializeField]
	public bool isNewRound;
	[SerializeField]
	public int beFightedId;
	[SerializeField]
	public int fighterID;
	[SerializeField]
	public int nextId;
	[SerializeField]
	public long money;
	[SerializeField]
	public bool callSam;
	[SerializeField]
	public bool samAlert;
	[SerializeField]
	public bool samNonCall;
	[SerializeField]
	public bool samAllNonCall;
	[SerializeField]
	public int action;
	[SerializeField]
	public string cards = string.Empty;
	/// <summary>
	/// Keeps -1 when a response has no "d" key, so it can be told apart from a parsed 0.
	/// </summary>
	[SerializeField]
	public int nextNumbCard = -1;
	[SerializeField]
	public List<TienLenToiListModel> toiList = new List<TienLenToiListModel> ();
	public TienLenTurnModel ()
	{
	}


	/// <summary>
	/// Reads each key only when it is non-null. Flags are parsed as short and compared to 1, so "1"
	/// gives true, "0" or "2" give false, and non-numeric text throws FormatException. For example,
	/// "g"="1" with "f" absent sets isFight true and leaves isGiveUp unchanged.
	/// </summary>
	public void PasterdataMatchTurn (System.Collections.IDictionary respone)
	{
		if (respone ["a"] != null) {
			cards = respone ["a"].ToString ();
		}
		if (respone ["c"] != null) {
			currID = int.Parse (respone ["c"].ToString ());
		}
		if (respone ["b"] != null) {
			nextId = int.Parse (respone ["b"].ToString ());
		}
		if (respone ["g"] != null) {
			isFight = short.Parse (respone ["g"].ToString ()) == 1;
		}
		if (respone ["f"] != null) {
			isGiveUp = short.Parse (respone ["f"].ToString ()) == 1;
		}
		if (respone ["e"] != null) {
			isNewRound = short.Parse (respone ["e"].ToString ()) == 1;
		}

	
		if (respone ["h"] != null) {
			beFightedId = int.Parse (respone ["h"].ToString ());
		}
		if (respone ["k"] != null) {
			fighterID = int.Parse (respone ["k"].ToString ());
		}
		
		if (respone ["d"] != null) {
			// Parsed as short and widened into the int field, so values above 32767 throw
			// OverflowException.
			nextNumbCard = short.Parse (respone ["d"].ToString ());
		}
		if (respone ["1"] != null) {
			action = short.Parse (respone ["1"].ToString ());
		}
		if (respone ["6"] != null) {
			money = long.Parse (respone ["6"].ToString ());
		}
		if (respone ["m"] != null) {
			callSam = short.Parse (respone ["m"].ToString ()) == 1;
		}
		if (respone ["n"] != null) {
			samAlert = short.Parse (respone ["n"].ToString ()) == 1;
		}
		if (respone ["o"] != null) {
			samNonCall = short.Parse (respone ["o"].ToString ()) == 1;
		}
		if (respone ["p"] != null) {
			samAllNonCall = short.Parse (respone ["p"].ToString ()) == 1;
		}

		// Each entry of "l" must be a dictionary holding both "3" and "7". Entries are appended to
		// toiList, so calling this twice on one instance accumulates entries instead of replacing
		// them.
		if (respone ["l"] != null) {
			// A non-null value that is not an IList throws InvalidCastException here.
			System.Collections.IList list_value = (System.Collections.IList)respone ["l"];
			Debug.Log ("_toiList :" + list_value.Count);
			if (list_value != null && list_value.Count > 0) {
				for (int i = 0; i < list_value.Count; i++) {
					System.Collections.IDictionary item_value = (System.Collections.IDictionary)list_value [i];
					TienLenToiListModel user_value = new TienLenToiListModel ();
					user_value.uid = int.Parse (item_value ["3"].ToString ());
					user_value.rank = short.Parse (item_value ["7"].ToString ());
					toiList.Add (user_value);
				}
			}
		}
	}
	
}

/// <summary>
/// Holds the card strings and call id read on joining a TienLen match. cards has no initializer and
/// stays null if "h" never arrives, while lastCards starts empty.
/// </summary>
[Serializable]
public class TienLenComponent
{
	[SerializeField]
	public string cards;
	[SerializeField]
	public int samCallId;
	[SerializeField]
	public string lastCards = string.Empty;

	public TienLenComponent ()
	{
	}
	
	/// <summary>
	/// All three keys are optional, but int.Parse on "j" throws on non-numeric text.
	/// </summary>
	public void PasterDataMatchJoind (System.Collections.IDictionary respone)
	{
		if (respone ["h"] != null) {
			cards = respone ["h"].ToString ();
		}
		if (respone ["i"] != null) {
			lastCards = respone ["i"].ToString ();
		}
		if (respone ["j"] != null) {
			samCallId = int.Parse (respone ["j"].ToString ());
		}
	}

}

/// <summary>
/// Reads spelled-out keys plus "30", and parses outGame with bool.Parse, which accepts "True" or
/// "false" in any case but throws on "1" or "0".
/// </summary>
[Serializable]
public class EndPlayerModel
{
	[SerializeField]
	public double	uid;
	[SerializeField]
	public double cash;
	[SerializeField]
	public bool outGame;
	
	public EndPlayerModel ()
	{
		
	}

	/// <summary>
	/// All three keys are required, and uid and cash are parsed as double.
	/// </summary>
	public void PasterdataRespone (System.Collections.IDictionary response)
	{
		uid = double.Parse (response ["uid"].ToString ());
		cash = double.Parse (response ["30"].ToString ());
		outGame = bool.Parse (response ["outGame"].ToString ());
	}
}

/// <summary>
/// One player's row in a TienLen match result, created by PasterdataMatchEnd for each entry of its
/// "f" list.
/// </summary>
[Serializable]
public class EndResultModel
{
	[SerializeField]
	public double uid;
	[SerializeField]
	public long money;
	[SerializeField]
	public long cash;
	[SerializeField]
	public bool outGame;
	[SerializeField]
	public int rank;
	[SerializeField]
	public string cards = string.Empty;
	[SerializeField]
	public string note = string.Empty;

	public EndResultModel ()
	{
		
	}

	/// <summary>
	/// "3", "6" and "a" are required. "b", "5", "c" and "d" are optional; on a fresh instance they
	/// leave cards empty, cash 0, outGame false and rank 0.
	/// </summary>
	public void PasterdataRespone (System.Collections.IDictionary response)
	{
		uid = double.Parse (response ["3"].ToString ());
		money = long.Parse (response ["6"].ToString ());
		note = response ["a"].ToString ();
		if (response ["b"] != null) {
			cards = response ["b"].ToString ();
		}

		if (response ["5"] != null) {
			cash = long.Parse (response ["5"].ToString ());
		}
		if (response ["c"] != null) {
			outGame = short.Parse (response ["c"].ToString ()) == 1;
		}
		if (response ["d"] != null) {
			rank = short.Parse (response ["d"].ToString ());
		}
	}
}


/// <summary>
/// Holds the outcome of a TienLen match, including one EndResultModel per player.
/// </summary>
[Serializable]
public class TienLenMatchEndModel
{
	[SerializeField]
	public double uidWin;
	[SerializeField]
	public int 	uidTurn;
	[SerializeField]
	public int 	perfectType;
	[SerializeField]
	public string lastCards = string.Empty;
	[SerializeField]
	
	public List<EndResultModel> ListPlayerResult = new List<EndResultModel> ();

	[SerializeField]
	public List<TienLenToiListModel> toiList = new List<TienLenToiListModel> ();

	public TienLenMatchEndModel ()
	{
	}

	/// <summary>
	/// Each "f" entry is passed to a new EndResultModel in list order, so ListPlayerResult keeps
	/// the response's order. Results are appended rather than replaced.
	/// </summary>
	public void PasterdataMatchEnd (System.Collections.IDictionary respone)
	{
		if (respone ["d"] != null) {
			lastCards = respone ["d"].ToString ();
		}
		if (respone ["a"] != null) {
			uidWin = double.Parse (respone ["a"].ToString ());
		}
		if (respone ["b"] != null) {
			perfectType = short.Parse (respone ["b"].ToString ());
		}
		if (respone ["c"] != null) {
			uidTurn = int.Parse (respone ["c"].ToString ());
		}
		if (respone ["f"] != null) {
			System.Collections.IList list_value = (System.Collections.IList)respone ["f"];
			for (int i = 0; i < list_value.Count; i++) {
				EndResultModel model = new EndResultModel ();
				model.PasterdataRespone ((System.Collections.IDictionary)list_value [i]);
				ListPlayerResult.Add (model);
			}
		}

	}

}

/// <summary>
/// One row of a leaderboard-style listing.
/// </summary>
[Serializable]
public class TopUserModel
{
	[SerializeField]
	public int Rank;
	[SerializeField]
	public string UserName;
	[SerializeField]
	public long Money;
	[SerializeField]
	public int Level;
	[SerializeField]
	public string Avatar;
	[SerializeField]
	public int Type;
	[SerializeField]
	public int Id;

	public TopUserModel ()
	{
	}

	/// <summary>
	/// Every key is required. Type is copied from the argument, not read from the response.
	/// </summary>
	public void PasterDataInGame (System.Collections.IDictionary response,int type)
	{
		Rank = int.Parse (response ["b"].ToString ());
		Level = int.Parse (response ["e"].ToString ());
		Money = long.Parse (response ["5"].ToString ());
		Avatar = response ["c"].ToString ();
		UserName = response ["4"].ToString ();
		Id = int.Parse (response ["7"].ToString ());
		Type= type;
	}
}

[Serializable]
public class TransferHisMoneyModel
{
	[SerializeField]
	public string Time;
	[SerializeField]
	public string UserName;
	[SerializeField]
	public long Money;
	[SerializeField]
	public int Id;

	public TransferHisMoneyModel ()
	{
	}

	/// <summary>
	/// Time stays as the raw "d" string with no date parsing, and all four keys are required.
	/// </summary>
	public void PasterDataInGame (System.Collections.IDictionary response)
	{
		Time = response ["d"].ToString ();
		UserName = response ["r"].ToString ();
		Money = long.Parse (response ["6"].ToString ());
		Id = int.Parse (response ["7"].ToString ());
	}
}

[Serializable]
public class TransfersMoneyModel
{
	[SerializeField]
	public int Uid;
	[SerializeField]
	public string UserName;
	[SerializeField]
	public string Phone;
	[SerializeField]
	public string City;
	[SerializeField]
	public int Rank;
	public TransfersMoneyModel ()
	{
	}
	
	public void PasterDataInGame (System.Collections.IDictionary response)
	{
		Uid = int.Parse (response ["3"].ToString ());
		UserName = response ["u"].ToString ();
		Phone = response ["m"].ToString ();
		City = response ["c"].ToString ();
	}
}


/// <summary>
/// One player's profile and seat state. Each Paster... method reads a different response layout
/// with its own keys for the same fields; for example, Uid comes from "3", "id" or "7" depending on
/// the method. Pick the method that matches the message being handled.
/// </summary>
[Serializable]
public class UserModel
{

	[SerializeField]
	public int Uid;
	[SerializeField]
	public int Level;
	[SerializeField]
	public long Experience;
	[SerializeField]
	public long Money;
	[SerializeField]
	public string Avatar;
	[SerializeField]
	public string UserName;
	[SerializeField]
	public string PhoneNumber;
	[SerializeField]
	public string EmailAdress;
	[SerializeField]
	public string IdCard;
	[SerializeField]
	public int totalWin;
	[SerializeField]
	public int totalLose;
	[SerializeField]
	public bool isFriends;
	[SerializeField]
	public long vipPoint;
	[SerializeField]
	public string Birthday;
	[SerializeField]
	public string Sex;
	[SerializeField]
	public int UnreadMsg;
	[SerializeField]
	public bool Owner;
	[SerializeField]
	public bool Ready;
	[SerializeField]
	public bool IsOutGame;
	[SerializeField]
	public bool IsObserve;
	[SerializeField]
	public bool isHuySam;
	/// <summary>
	/// No method in this class sets this field.
	/// </summary>
	[SerializeField]
	public GameObject PlayerUI;
	[SerializeField]
	public int Seat;
	[SerializeField]
	public long MoneyBet;
	[SerializeField]
	public int CardType;
	[SerializeField]
	public string ForcusCard;
	[SerializeField]
	public int MatchReJoined;
	[SerializeField]
	public int channel;
	//GameState
	[SerializeField]
	public bool IsFold;
	[SerializeField]
	public bool SamAlert;

	/// <summary>
	/// Starts empty rather than null, which lets PasterDataInGamePoker read Cards.Length safely.
	/// </summary>
	[SerializeField]
	public string Cards = string.Empty;

	public string PlayCard;
	public string EatCard;
	/// <summary>
	/// Stays null until PasterDataInGamePhom sees an "f" key.
	/// </summary>
	public List<HaPhomModel> listHaPhomModel;
	
	public UserModel ()
	{
	}
	
	/// <summary>
	/// "3", "b", "5", "a", "4" and "e" are required. "c" is read only when "d" is present, and must
	/// then be present too.
	/// </summary>
	public void PasterDataLogin (System.Collections.IDictionary response)
	{
		
		Uid = int.Parse (response ["3"].ToString ());
		Level = int.Parse (response ["b"].ToString ());
		Money = long.Parse (response ["5"].ToString ());
		Avatar = response ["a"].ToString ();
		UserName = response ["4"].ToString ();
		UnreadMsg = short.Parse (response ["e"].ToString ());
		
		if (response ["d"] != null) {
			MatchReJoined = int.Parse (response ["d"].ToString ());
			channel = int.Parse (response ["c"].ToString ());
		}

	}
	
	/// <summary>
	/// Identity keys are required and state flags are optional. Absent flags keep their earlier
	/// values, so a reused instance can carry a stale Ready or IsFold.
	/// </summary>
	public void PasterDataInGame (System.Collections.IDictionary response)
	{
		
		Uid = int.Parse (response ["3"].ToString ());
		Money = long.Parse (response ["5"].ToString ());
		Avatar = response ["y"].ToString ();
		UserName = response ["4"].ToString ();
		if (response ["z"] != null) {
			Level = int.Parse (response ["z"].ToString ());
		}
		if (response ["x"] != null) {
			IsOutGame = short.Parse (response ["x"].ToString ()) == 1;
		}
		if (response ["u"] != null) {
			Ready = short.Parse (response ["u"].ToString ()) == 1;
		}
		if (response ["w"] != null) {
			IsObserve = short.Parse (response ["w"].ToString ()) == 1;
		}
		if (response ["s"] != null) {
			Cards = response ["s"].ToString ();
		}
		
		if (response ["r"] != null) {
			IsFold = short.Parse (response ["r"].ToString ()) == 1;
		}
		if (response ["q"] != null) {
			MoneyBet = long.Parse (response ["q"].ToString ());
		}
	}

	public void PasterDataBauCua (System.Collections.IDictionary response)
	{
		
		Uid = int.Parse (response ["id"].ToString ());
		Money = long.Parse (response ["30"].ToString ());
		Avatar = response ["avatar"].ToString ();
		UserName = response ["username"].ToString ();
	}

	
	/// <summary>
	/// Does the same reads as PasterDataInGame, then marks the player as observing when no cards
	/// are held. For example, with "s" absent and Cards still at its initial empty string,
	/// IsObserve ends true even if "w" was "0".
	/// </summary>
	public void PasterDataInGamePoker (System.Collections.IDictionary response)
	{
		
		Uid = int.Parse (response ["3"].ToString ());
		Money = long.Parse (response ["5"].ToString ());
		Avatar = response ["y"].ToString ();
		UserName = response ["4"].ToString ();
		if (response ["z"] != null) {
			Level = int.Parse (response ["z"].ToString ());
		}
		if (response ["x"] != null) {
			IsOutGame = short.Parse (response ["x"].ToString ()) == 1;
		}
		if (response ["u"] != null) {
			Ready = short.Parse (response ["u"].ToString ()) == 1;
		}
		if (response ["w"] != null) {
			IsObserve = short.Parse (response ["w"].ToString ()) == 1;
		}
		if (response ["s"] != null) {
			Cards = response ["s"].ToString ();
		}
		
		if (response ["r"] != null) {
			IsFold = short.Parse (response ["r"].ToString ()) == 1;
		}
		if (response ["q"] != null) {
			MoneyBet = long.Parse (response ["q"].ToString ());
		}
		if(Cards.Length == 0)
		{
			IsObserve = true;
		}
	}
	
	/// <summary>
	/// Sets Ready false, IsObserve true and MoneyBet 0 unconditionally. A just-joined player
	/// therefore starts as a non-ready observer with no bet, whatever the response holds.
	/// </summary>
	public void PasterDataJoined (System.Collections.IDictionary response)
	{
		
		Uid = int.Parse (response ["3"].ToString ());
		Level = int.Parse (response ["a"].ToString ());
		Money = long.Parse (response ["5"].ToString ());
		Avatar = response ["b"].ToString ();
		UserName = response ["4"].ToString ();
		Ready = false;
		IsObserve = true;
		MoneyBet = 0;
	}


	/// <summary>
	/// Uid comes from "7" here instead of "3". When "f" is present, listHaPhomModel is replaced by
	/// a new list built in order. Inner keys are optional, so an entry without "7" keeps idPhom at
	/// 0 and one without "f" or "g" keeps a null string.
	/// </summary>
	public void PasterDataInGamePhom (System.Collections.IDictionary response)
	{
		
		Uid = int.Parse (response ["7"].ToString ());
		Money = long.Parse (response ["5"].ToString ());
		Avatar = response ["a"].ToString ();
		UserName = response ["4"].ToString ();

		if (response ["c"] != null) {
			Ready = short.Parse (response ["c"].ToString ()) == 1;
		}
		if (response ["d"] != null) {
			EatCard = response ["d"].ToString ();
		}
		if (response ["e"] != null) {
			PlayCard = response ["e"].ToString ();
		}

		if (response ["b"] != null) {
			IsObserve = short.Parse (response ["b"].ToString ()) == 1;
		}

		if (response ["f"] != null) {
			listHaPhomModel = new List<HaPhomModel> ();
			System.Collections.IList list_value = (System.Collections.IList)response ["f"];
			for (int i = 0; i < list_value.Count; i++) {
				System.Collections.IDictionary item_value = (System.Collections.IDictionary)list_value [i];
				HaPhomModel haPhomModel = new HaPhomModel();
				if (item_value["7"] != null) {
					haPhomModel.idPhom = short.Parse (item_value["7"].ToString ());
				}
				if (item_value["f"] != null) {
					haPhomModel.phomGoc = item_value["f"].ToString ();
				}

				if (item_value["g"] != null) {
					haPhomModel.cardGui = item_value["g"].ToString ();
				}
				listHaPhomModel.Add(haPhomModel);
			}
		}
	}
}
	/// <summary>
	/// Plain holder for one entry of the "f" list built by PasterDataInGamePhom. Its fields stay 0
	/// or null when the entry lacks the matching key.
	/// </summary>
	public class HaPhomModel
	{
		public int idPhom;
		public string phomGoc;
		public string cardGui;
		
	}
