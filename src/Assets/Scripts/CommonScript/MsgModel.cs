/*
 * Fills a serializable message record from a response dictionary; keys "7", "b", "c", "h" and "d"
 * are required.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MsgModel
{
    [SerializeField]
    public int Id;
    [SerializeField]
    public string Sender;
    [SerializeField]
    public string Avatar;
    [SerializeField]
    public string Msg;
    [SerializeField]
    public string Date;
    [SerializeField]
    public bool Read;
    
    public void PasterDataInGame(IDictionary response)
    {
        Id = int.Parse(response["7"].ToString());
        Sender = response["b"].ToString();
        Avatar = response["c"].ToString();
        Msg = response["h"].ToString();
        Date = response["d"].ToString();
        if(response["a"] != null)
        {
            // Only the value 1 marks the message read, so 0 or 2 give false, and a missing "a"
            // keeps Read as it was.
            Read = short.Parse(response["a"].ToString()) == 1;
        }        
    }
}
