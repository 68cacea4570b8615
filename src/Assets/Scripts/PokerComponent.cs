/*
 * Keeps DealerId, SBId, BBId, the bet limits, the total bet and the "#"-separated GeneralCard
 * string. pasterDataMatch fills them, reset clears them and addCard appends cards.
 */
using System.Collections;
using UnityEngine;


public class PokerComponent
{
    [SerializeField]
    public long DealerId;

    [SerializeField]
    public long SBId;

    [SerializeField]
    public long BBId;

    [SerializeField]
    public long MinOnBet;

    [SerializeField]
    public long MaxOnBet;

    [SerializeField]
    public long TotalBet;

    [SerializeField]
    public string GeneralCard;

    public void pasterDataMatch(IDictionary respone)
    {
        this.DealerId = long.Parse(respone["z"].ToString());
        this.SBId = long.Parse(respone["y"].ToString());
        this.BBId = long.Parse(respone["x"].ToString());
        this.MinOnBet = long.Parse(respone["k"].ToString());
        this.MaxOnBet = long.Parse(respone["l"].ToString());
        this.TotalBet = long.Parse(respone["q"].ToString());
        this.GeneralCard = respone["w"].ToString();
    }

    public void reset()
    {
        this.DealerId = 0L;
        this.SBId = 0L;
        this.BBId = 0L;
        this.MinOnBet = 0L;
        this.MaxOnBet = 0L;
        this.TotalBet = 0L;
        this.GeneralCard = string.Empty;
    }

    /// <summary>
    /// Codes shorter than four characters get a "#" separator in front before appending, so
    /// GeneralCard "12#25" plus "7" becomes "12#25#7"; the updated string is also returned.
    /// </summary>
    public string addCard(string card)
    {
        if (card.Length < 4)
        {
            card = "#" + card;
        }
        return this.GeneralCard += card;
    }
}
