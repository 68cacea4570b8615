using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OutGamePlayerController : MonoBehaviour
{
    public void LoadPlayerData(UserModel user)
    {
    }

    public void UpdatePlayerMoney(UserModel user)
    {
    }
}
