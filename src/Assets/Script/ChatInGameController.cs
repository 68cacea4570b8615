using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatInGameController : MonoBehaviour
{
    public string _matchID;

    public void UpdateChat(RoomChatModel chat)
    {
    }
}
