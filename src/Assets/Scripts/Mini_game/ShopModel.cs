/*
 * Parses a shop response: deposit and type come from "c" and "b", and each dictionary in list "j"
 * becomes an ItemShopModel. Type is passed to each item so type-1 shops read nested details, and
 * the items are then sorted by VirtualAmt, lowest first.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class ShopModel
{
    [SerializeField]
    public int Deposit;
    [SerializeField]
    public int Type;
    [SerializeField]
    public List<ItemShopModel> ListShopModel = new List<ItemShopModel>();

    public void PasterDataInGame(IDictionary response)
    {
        Deposit = int.Parse(response["c"].ToString());
        Type = int.Parse(response["b"].ToString());
        ListShopModel.Clear();
        IList list = (IList) response["j"];
        for (int i = 0; i < list.Count; i++)
        {
            IDictionary cItem = (IDictionary) list[i];
            ItemShopModel model = new ItemShopModel();
            model.PasterDataSMS(cItem, Type);
            ListShopModel.Add(model);
        }

        // Assigns a new sorted list, so any reference to the previous list keeps the unsorted
        // order.
        ListShopModel = ListShopModel.OrderBy(go => go.VirtualAmt).ToList();
    }
}
