using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A chat bubble over a seat: shows a message for a few seconds.
public class ChatBubbleController : MonoBehaviour
{
    public Text MsgChat;

    public void ShowChatMsg(string msg)
    {
        gameObject.SetActive(true);
        MsgChat.text = msg;
        StopAllCoroutines();
        StartCoroutine(HideChatMsg());
    }

    private IEnumerator HideChatMsg()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
}
