/*
 * Parses a new match's id, owner cash, minimum bet and capacity from a response dictionary; every
 * key is required.
 */
using System.Collections;
using UnityEngine;

[SerializeField]
public class NewGameModel
{
    [SerializeField]
    public string Match_id;
    [SerializeField]
    public long OwnerCash;
    [SerializeField]
    public long MinBet;
    [SerializeField]
    public int Capacity;

    public void pasterData(IDictionary respone)
    {
       Match_id = respone["8"].ToString();
       OwnerCash = long.Parse(respone["5"].ToString());
       MinBet = long.Parse(respone["a"].ToString());
       // Parsed as short, so a capacity above 32767 throws OverflowException.
       Capacity =short.Parse(respone["b"].ToString());
    }
}
