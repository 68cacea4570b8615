using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileCompoment : MonoBehaviour
{
    public GameObject btnKick;

    public string _matchID;

    public void setDataProfile(ProfileModel profile)
    {
    }
}
