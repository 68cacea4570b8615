/*
 * A lazily created singleton that hands each sound request to a coroutine on the top controller,
 * checking the sound setting at call time; the one-argument form plays once with no delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The game's sounds (Resources "Sound/<name>"), played while the in-game sound setting is on.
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
        PlaySound(name, 1, 0f);
    }

    public void PlaySound(string name, int loop, float delay)
    {
        if (BaseGameController.appConfig.InGameSound)
        {
            BaseGameController.topController.StartCoroutine(BaseGameController.topController.PlaySoundWithLoop(name, loop, delay));
        }
    }
}
