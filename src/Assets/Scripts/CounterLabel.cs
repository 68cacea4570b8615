/*
 * Shows a countdown of whole seconds in one label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CounterLabel : MonoBehaviour
{
    public Text TxtCounter;

    public void CounterToGameStart(int seconds)
    {
        // Stopping first lets a new countdown replace a running one, so two never write the label.
        StopAllCoroutines();
        StartCoroutine(CountDown(seconds));
    }

    IEnumerator CountDown(int seconds)
    {
        // The count includes 0, so 5 shows 5, 4, 3, 2, 1, 0, one value per second.
        for (int i = seconds; i >= 0; i--)
        {
            TxtCounter.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }
    }
}
