/*
 * Holds one chat line, reading the message from key "2" and the sender name from key "a".
 */
using System.Collections;
using UnityEngine;


[SelectionBase]
public class RoomChatModel
{
    [SerializeField]
    public string msg;
    [SerializeField]
    public string userName;
   
    public void pasterDataChat(IDictionary respone)
    {
        msg = respone["2"].ToString();
        userName = respone["a"].ToString();
    }
}
