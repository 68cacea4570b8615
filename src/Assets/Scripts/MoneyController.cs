/*
 * Holds a card type id and the serial and PIN input fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoneyController : MonoBehaviour
{
    public int IdCard;

    public InputField TxtSerial;

    public InputField TxtPin;
}
