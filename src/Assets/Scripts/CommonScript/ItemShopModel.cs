/*
 * Parses one shop item from a response dictionary; the nested fields are read only for shop type
 * 1.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ItemShopModel
{
    [SerializeField]
    public int Id;
    [SerializeField]
    public string Name;
    [SerializeField]
    public long Money;
    [SerializeField]
    public long VirtualAmt;
    [SerializeField]
    public string Syntax2;
    [SerializeField]
    public string Syntax1;
    [SerializeField]
    public long Number;
    [SerializeField]
    public float percentRate;


    public void PasterDataSMS(IDictionary response, int type)
    {
        Id = int.Parse(response["7"].ToString());
        Name = response["d"].ToString();
        Money = long.Parse(response["6"].ToString());
        VirtualAmt = long.Parse(response["e"].ToString());
        if (response["a"] != null)
        {
            // The invariant culture keeps '.' as the decimal separator whatever the device locale,
            // so "1.5" gives 1.5f.
            percentRate = System.Convert.ToSingle(response["a"], System.Globalization.CultureInfo.InvariantCulture);
        }
        // For type 1 the nested dictionary under "i" must hold "h", "k" and "g". Other types leave
        // Syntax1, Syntax2 and Number untouched.
        if (type == 1 && response["i"] != null)
        {

            IDictionary dataHtml = (IDictionary)response["i"];
            Syntax1 = dataHtml["h"].ToString();
            Syntax2 = dataHtml["k"].ToString();
            Number = long.Parse(dataHtml["g"].ToString());
        }       
    }
}
