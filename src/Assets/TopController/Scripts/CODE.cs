using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum CODE
{
    TRANSFER_MONEY = 9101,
    REQUEST_OTP_TRANSFER_MONEY = 9102,
    GET_MONEY_LOG = 9103,
}
