using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The table's chat: the message typed is sent to the table (70); each message said there adds a row.
public class ChatInGameController : MonoBehaviour
{
    public string _matchID;

    public InputField TxtChat;

    public GameObject ChatItem;

    public void SendChatAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.UserChat(_matchID, TxtChat.text));
        TxtChat.text = string.Empty;
    }

    public void UpdateChat(RoomChatModel chat)
    {
        GameObject row = Instantiate(ChatItem);
        row.transform.SetParent(ChatItem.transform.parent);
        row.SetActive(true);
        row.GetComponent<RoomChatItemController>().SetDataChat2(chat);
    }
}
