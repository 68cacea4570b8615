/*
 * Sends TxtChat's text as a chat request over the UDP connection, then clears the field;
 * UpdateChat appends each received message to TxtChatContent as a "name: message" line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatInGameTaiXiuController : MonoBehaviour
{
    public string _matchID;

    public InputField TxtChat;

    public Text TxtChatContent;

    public void SendChatAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.UserChat(TxtChat.text));
        TxtChat.text = string.Empty;
    }

    public void UpdateChat(RoomChatModel chat)
    {
        TxtChatContent.text += chat.userName + ": " + chat.msg + "\n";
    }
}
