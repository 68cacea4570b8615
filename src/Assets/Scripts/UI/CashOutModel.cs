/*
 * A cash-out option's data: its id, name, URL and price.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashOutModel
{
    public int Id;

    public string Name;

    public string Url;

    public long Price;
}
