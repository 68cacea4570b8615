using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XocDiaComponent : BauCuaComponentData
{
	[SerializeField]
	public int PotBuy;

	// the join's data, and each pot's bets from it: the table's and mine
	public new void pasterDataMatch(IDictionary respone)
	{
		base.pasterDataMatch(respone);
		for (int i = 0; i < PotallValue.Length; i++) {
			PotModel potModel = new PotModel();
			potModel.PotID = i + 1;
			potModel.PotTotalBet = long.Parse(PotallValue[i]);
			potModel.PotPlayerBet = long.Parse(PotValue[i]);
			ListPot[potModel.PotID] = potModel;
		}
	}
}
