/*
 * Shows the top list: Start sends the SERVER_RECORD_CASH request, and pasterDataResponse rebuilds
 * ListTopUI from the reply, one TopCell for each row of "l".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopController : MonoBehaviour
{
    [SerializeField] GameObject ListTopUI;
    [SerializeField] GameObject TopCell;

    void Start()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetPopupData(MPCommandCode.SERVER_RECORD_CASH, 0));
    }

    public void pasterDataResponse(IDictionary response)
    {
        MPHelper.ClearList(ListTopUI);
        foreach (IDictionary row in (IList)response["l"])
        {
            TopUserModel user = new TopUserModel();
            // If the reply's "0" value is not an integer, this throws FormatException on the first
            // row, so the list stays empty.
            user.PasterDataInGame(row, int.Parse(response["0"].ToString()));
            MPHelper.AddCell(TopCell, ListTopUI).GetComponent<TopCellComponent>().setDataTopUser(user);
        }
    }
}
