/*
 * Reads an end-of-bet summary in which every key is optional and a missing key leaves its field
 * unchanged. "b" and "c" each pack a count and a total as "count#total".
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TaiXiuEndBetModel
{

    public int uid;
    public int NumbTaiBet;
    public int NumbXiuBet;
    public double TotalTaiBet;
    public double TotalXiuBet;
	public double MoneyBet;
	public double MoneyReject;
	public long Cash;

 
    public void PasterData(IDictionary respone)
    {

        if(respone["3"] != null)
		{
			uid = int.Parse(respone["3"].ToString());
		}

		if(respone["a"] != null)
		{
			MoneyBet =  double.Parse(respone["a"].ToString());
		}

		if(respone["d"] != null)
		{
			MoneyReject = double.Parse(respone["d"].ToString());
		}

		if(respone["5"] != null)
		{
			Cash = long.Parse(respone["5"].ToString());
		}

		// One delimiter array serves both the "b" and "c" splits.
		string[] delimiter = { "#" };
		if (respone["b"] != null)
        {
            string dataTai = respone["b"].ToString();
            string[] dataMatchTai = dataTai.Split(delimiter,
                StringSplitOptions.RemoveEmptyEntries);
            // Exactly two parts are needed: "12#3500.5" sets NumbTaiBet to 12 and TotalTaiBet to
            // 3500.5, while "12" or "12#3#4" leaves both as they were.
            if (dataMatchTai.Length == 2)
            {
                NumbTaiBet = int.Parse(dataMatchTai[0]);
                TotalTaiBet = double.Parse(dataMatchTai[1]);
            }
        }
        if (respone["c"] != null)
        {
            string dataXiu = respone["c"].ToString();
            string[] dataMatchXiu = dataXiu.Split(delimiter,
                StringSplitOptions.RemoveEmptyEntries);
            // The same rule holds for "c": only a two-part value updates NumbXiuBet and
            // TotalXiuBet.
            if (dataMatchXiu.Length == 2)
            {
                NumbXiuBet = int.Parse(dataMatchXiu[0]);
                TotalXiuBet = double.Parse(dataMatchXiu[1]);
            }
        }
    }
}
