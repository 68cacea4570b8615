/*
 * Fills a serializable friend entry from a response dictionary. Every key but "a" is required, and
 * a parse failure throws partway through, leaving the fields read before it already set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FriendModel
{
    [SerializeField]
    public int Id;
    [SerializeField]
    public string UserName;
    [SerializeField]
    public long Money;
    [SerializeField]
    public int Level;
    [SerializeField]
    public string Avatar;
    [SerializeField]
    public int Online;
 
    public void PasterDataInGame(IDictionary response)
    {
        Id = int.Parse(response["7"].ToString());
        Level = int.Parse(response["b"].ToString());
        Money = long.Parse(response["5"].ToString());
        Avatar = response["c"].ToString();
        UserName = response["4"].ToString();
        // Without "a", Online keeps its previous value, which is 0 on a fresh object.
        if(response["a"] != null)
        {
            Online = int.Parse(response["a"].ToString());
        }        
    }
}
