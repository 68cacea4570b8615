using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    public Text contentText;

    public GameObject btn1;

    public GameObject btn2;

    public Button btnClose;

    public void setNotificationText(string text)
    {
    }

    public void showDialog(bool show)
    {
    }

    public void CloseAction()
    {
    }
}
