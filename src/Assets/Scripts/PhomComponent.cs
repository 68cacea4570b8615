/*
 * Holds the Phom-specific part of a match, filled from the same response dictionary that
 * MatchManager.PasterDataPhomJoin parses.
 */
using System.Collections;
using UnityEngine;


public class PhomComponent
{
    [SerializeField]
    public int phomStatus;

    [SerializeField]
    public int RemainCard;

    [SerializeField]
    public string onHandPhom;

    [SerializeField]
    public int lastPlayerTurn;

    [SerializeField]
    public string lastCard;

    [SerializeField]
    public string sendCard;

    public void pasterDataMatch(IDictionary respone)
    {
        // Keys i, o and p are read with no null check and must be present; o and i also throw
        // OverflowException outside the short range.
        this.phomStatus = (int)short.Parse(respone["i"].ToString());
        this.RemainCard = (int)short.Parse(respone["o"].ToString());
        this.onHandPhom = respone["p"].ToString();
        // Keys x, y and u are optional; when one is null its field keeps its earlier value.
        if (respone["x"] != null)
        {
            this.lastPlayerTurn = int.Parse(respone["x"].ToString());
        }
        if (respone["y"] != null)
        {
            this.lastCard = respone["y"].ToString();
        }
        if (respone["u"] != null)
        {
            this.sendCard = respone["u"].ToString();
        }
    }
}
