using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MPSoundManager
{
    public static MPSoundManager getInstance()
    {
        return default(MPSoundManager);
    }

    public void PlaySound(string name)
    {
    }

    public void PlaySound(string name, int loop, float delay)
    {
    }
}
