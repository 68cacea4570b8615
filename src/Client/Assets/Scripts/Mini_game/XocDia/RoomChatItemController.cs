/*
 * Fills a chat row from a RoomChatModel. It shows the sender name and the message, turns the name
 * yellow when it matches the local player's UserName, and shows an emoji image in place of the
 * text when MPHelper.checkEmojiChat accepts the message. SetDataChat and SetDataChat2 differ only
 * in how the text is laid out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RoomChatItemController : MonoBehaviour
{
    [SerializeField]
    private Text UserName;
    [SerializeField]
    private Text MsgChat;
    [SerializeField]
    private Image EmojiIcon;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetDataChat(RoomChatModel chatData)
    {
        UserName.text = chatData.userName + ":" ;
        // SetDataChat repeats the sender in MsgChat, so "user1" and "hi" show "user1:" and "user1:
        // hi".
        MsgChat.text = chatData.userName + ": " +chatData.msg;
        if (chatData.userName == BaseGameController.myPlayer.UserName)
        {
            // The name is only ever set to yellow here; other names keep whatever color the Text
            // already has.
            UserName.color = Color.yellow;
        }
        // EmojiIcon is optional; rows without it skip the emoji toggle and leave MsgChat's active
        // state as it is.
        if (EmojiIcon != null)
        {
            bool isEmoji = MPHelper.checkEmojiChat(chatData.msg);
            if (isEmoji)
            {
                EmojiIcon.transform.gameObject.SetActive(true);
                MsgChat.transform.gameObject.SetActive(false);
                // Brackets are stripped to form the resource path, so "[x1]" loads
                // Image/Emotion/x1.
                Sprite icon = Resources.Load<Sprite>("Image/Emotion/" + chatData.msg.Replace("[", string.Empty).Replace("]", string.Empty));
                EmojiIcon.sprite = icon;

            }
            else
            {
                EmojiIcon.transform.gameObject.SetActive(false);
                MsgChat.transform.gameObject.SetActive(true);
            }
        }
    }

    public void SetDataChat2(RoomChatModel chatData)
    {
        UserName.text = chatData.userName + ": ";
        // SetDataChat2 shows the message alone, so the sender appears only in UserName.
        MsgChat.text = chatData.msg;
        if (chatData.userName == BaseGameController.myPlayer.UserName)
        {
            UserName.color = Color.yellow;
        }
        if (EmojiIcon != null)
        {
            bool isEmoji = MPHelper.checkEmojiChat(chatData.msg);
            if (isEmoji)
            {
                EmojiIcon.transform.gameObject.SetActive(true);
                MsgChat.transform.gameObject.SetActive(false);
                Sprite icon = Resources.Load<Sprite>("Image/Emotion/" + chatData.msg.Replace("[", string.Empty).Replace("]", string.Empty));
                EmojiIcon.sprite = icon;

            }
            else
            {
                EmojiIcon.transform.gameObject.SetActive(false);
                MsgChat.transform.gameObject.SetActive(true);
            }
        }
    }
}
