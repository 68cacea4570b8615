using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The wheel of the lucky spin: turns a few rounds, slows down on the prize's angle, then tells the scene's controller.
public class LuckySpinWheel : MonoBehaviour
{
    const float duration = 3f;

    const int rounds = 5;

    public void startWheel(int angle)
    {
        StartCoroutine(Turn(angle));
    }

    IEnumerator Turn(int angle)
    {
        float from = transform.eulerAngles.z % 360;
        float to = 360 * rounds + angle;
        float time = 0;
        while (time < duration)
        {
            time += Time.deltaTime;
            float left = time < duration ? 1 - time / duration : 0;
            transform.eulerAngles = new Vector3(0, 0, to - (to - from) * left * left);
            yield return null;
        }
        ((LuckySpinController)BaseGameController.topController).FinishWheel();
    }
}
