/*
 * Shows a match's history: GetListHistory empties HistoryContent and requests MatchID's history,
 * and pasterDataResponse adds one ItemHistory row for each entry of the reply's "l" list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HistoryTXController : MonoBehaviour
{
    public string MatchID;

    public GameObject HistoryContent;

    public GameObject ItemHistory;

    public void GetListHistory()
    {
        MPHelper.ClearList(HistoryContent);
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetHistoryTaiXiu(MatchID));
    }

    public void pasterDataResponse(IDictionary response)
    {
        IList rows = (IList)response["l"];
        // The list is only emptied when a request goes out, so a second reply adds its rows to the
        // first.
        for (int i = 0; i < rows.Count; i++)
        {
            HistoryTXModel _data = new HistoryTXModel();
            _data.PasterDataRespone((IDictionary)rows[i]);
            MPHelper.AddCell(ItemHistory, HistoryContent).GetComponent<HistoryTxComponent>().SetData(_data);
        }
    }
}
