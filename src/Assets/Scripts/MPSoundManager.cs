using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MPSoundManager
{
    private static MPSoundManager instance;

    public static MPSoundManager getInstance()
    {
        if (instance == null)
        {
            instance = new MPSoundManager();
        }
        return instance;
    }

    public void PlaySound(string name)
    {
        if (BaseGameController.appConfig.InGameSound)
        {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sound/" + name), new Vector3(0, 0, -10), 1.0f);
        }
    }

    public void PlaySound(string name, int loop, float delay)
    {
    }
}
