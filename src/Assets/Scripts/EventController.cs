/*
 * Start requests the event list. pasterDataResponse either rebuilds that list or, for a
 * USER_FULL_PROFILE reply, shows one event's title, date and content. Clicking a cell stores the
 * cell in GlobalData.EventCell and requests its detail by Id, and the detail reply then hides that
 * cell's ImgNew.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventController : MonoBehaviour
{
    [SerializeField] GameObject ListEventUI;
    [SerializeField] GameObject EventCell;
    [SerializeField] EventDetailModel Detail;
    [SerializeField] Text TxtTitle;
    [SerializeField] Text TxtDate;
    [SerializeField] Text TxtContent;

    void Start()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetPopupData(MPCommandCode.SERVER_NOTIFICATION_EVENT_UPDATE, 0));
    }

    public void pasterDataResponse(IDictionary response)
    {
        // The reply code in key "0" picks the case, and the list case reads its rows from "l".
        if (int.Parse(response["0"].ToString()) == (int)MPCommandCode.USER_FULL_PROFILE)
        {
            Detail.PasterDataInGame(response);
            TxtTitle.text = Detail.Title;
            TxtDate.text = Detail.Date;
            TxtContent.text = Detail.Content;
            GlobalData.EventCell.ImgNew.SetActive(false);
            return;
        }
        MPHelper.ClearList(ListEventUI);
        foreach (IDictionary row in (IList)response["l"])
        {
            EventModel item = new EventModel();
            item.PasterDataInGame(row);
            EventCellCompoment cell = MPHelper.AddCell(EventCell, ListEventUI).GetComponent<EventCellCompoment>();
            cell.setDataEvent(item);
            // cell is local to each pass, so each listener selects its own cell.
            cell.GetComponent<Button>().onClick.AddListener(() => SelectEvent(cell));
        }
    }

    void SelectEvent(EventCellCompoment cell)
    {
        // The cell is kept globally so the later detail reply knows which cell to mark.
        GlobalData.EventCell = cell;
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetPopupData(MPCommandCode.USER_FULL_PROFILE, cell.Id));
    }
}
