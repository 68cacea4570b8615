/*
 * Parses a room list entry from a '|'-separated string into an id, minimum bet, capacity, player
 * count and playing flag.
 */
using System;
using UnityEngine;

[Serializable]
public class RoomModel
{
    [SerializeField]
    public int MatchID;
    [SerializeField]
    public long MinBet;
    [SerializeField]
    public int Capacity;
    [SerializeField]
    public int NumberPlayer;
    [SerializeField]
    public bool IsPlaying;
    public void pasterDataMatch(string MatchData)
    {
        string[] delimiter = { "|" };

        string[] dataMatch = MatchData.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
        // Fewer than five non-empty parts change nothing. "101|500|4|2|1" gives MatchID 101,
        // MinBet 500, Capacity 4, NumberPlayer 2 and IsPlaying true, and extra parts are ignored.
        if (dataMatch.Length >= 5)
        {
           
            MatchID = int.Parse(dataMatch[0]);
            MinBet = long.Parse(dataMatch[1]);
            Capacity =short.Parse(dataMatch[2]);
            NumberPlayer = short.Parse(dataMatch[3]);
            IsPlaying = short.Parse(dataMatch[4]) == 1;
        }
       
    }
}
