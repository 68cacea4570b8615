/*
 * Parses one player's end-of-match result. All six keys are required, and Point is kept as the raw
 * string.
 */
using System.Collections;
using UnityEngine;

public class BacayEndModel
{
    [SerializeField]
    public int Uid;
    [SerializeField]
    public string cards;
    [SerializeField]
    public long Cash;
    [SerializeField]
    public string Point;
    [SerializeField]
    public bool OutGame;
    [SerializeField]
    public long WinMoney;

    public void PasterDataMatchEnd(IDictionary respone)
    {

        Uid = int.Parse(respone["3"].ToString());
        cards = respone["b"].ToString();
        Cash = long.Parse(respone["5"].ToString());
        // OutGame is true only when "a" parses to 1.
        OutGame = short.Parse(respone["a"].ToString()) == 1;
        WinMoney = long.Parse(respone["6"].ToString());
        Point = respone["c"].ToString();
    }
}
