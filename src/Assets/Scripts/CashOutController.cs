/*
 * On Start it asks for the TOPUP_BANK_CODE_CONFIG data. pasterDataResponse handles that list and
 * also the reply to picking an item. A list reply rebuilds the cells, and a click on a cell sends
 * TOPUP_BANK_AUTO with that item's Id. A TOPUP_BANK_AUTO reply instead sets the player's money
 * from key "5" and shows key "2" as a notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashOutController : MonoBehaviour
{
    [SerializeField] GameObject ListCashOutUI;
    [SerializeField] GameObject CashOutCell;

    void Start()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetPopupData(MPCommandCode.TOPUP_BANK_CODE_CONFIG, 0));
    }

    public void pasterDataResponse(IDictionary response)
    {
        if (int.Parse(response["0"].ToString()) == (int)MPCommandCode.TOPUP_BANK_AUTO)
        {
            BaseGameController.myPlayer.Money = long.Parse(response["5"].ToString());
            // The stored money is set either way, but the label only updates when PlayerUI exists.
            if (BaseGameController.topController.PlayerUI != null)
            {
                BaseGameController.topController.PlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(BaseGameController.myPlayer);
            }
            BaseGameController.topController.showNotificationmsg(response["2"].ToString());
            // Returning here leaves the existing list on screen.
            return;
        }
        MPHelper.ClearList(ListCashOutUI);
        foreach (IDictionary row in (IList)response["l"])
        {
            CashOutModel item = new CashOutModel();
            item.Id = int.Parse(row["7"].ToString());
            item.Name = row["d"].ToString();
            item.Url = row["u"].ToString();
            item.Price = long.Parse(row["6"].ToString());
            GameObject cell = MPHelper.AddCell(CashOutCell, ListCashOutUI);
            cell.GetComponent<CashOutCompoment>().setDataCashOut(item);
            // item is a new local on each pass, so each listener sends its own Id.
            cell.GetComponent<Button>().onClick.AddListener(() => UDPConnection.getInstance().sendRequest(RequestDataModel.GetPopupData(MPCommandCode.TOPUP_BANK_AUTO, item.Id)));
        }
    }
}
