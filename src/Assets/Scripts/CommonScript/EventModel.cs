/*
 * Fills a serializable event record from response keys "a", "b" and "7", all of them required.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EventModel
{
    [SerializeField]
    public string Comment;
    [SerializeField]
    public string Date;
    [SerializeField]
    public int Id;

    public void PasterDataInGame(IDictionary response)
    {
        Comment = response["a"].ToString();
        Date = response["b"].ToString();
        // A non-numeric id throws FormatException.
        Id = int.Parse(response["7"].ToString());
    }
}
