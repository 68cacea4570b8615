/*
 * Drives the room screen through server answers. Start enters the game's zone, and the level list
 * answer builds one button per bet level and asks for the first level's tables. Each table list
 * answer rebuilds the table rows. The level buttons and Play now share curLevel, an index into
 * ListLevel, so Play now needs the level list to have arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// RoomScene: the tables of the game chosen in the lobby at its bet levels; join a table or play now.
public class RoomController : BaseGameController
{
    [SerializeField]
    private GameObject LevelItem;
    [SerializeField]
    private GameObject TableItem;

    private List<RoomCellModel> ListLevel = new List<RoomCellModel>();
    private List<GameObject> ListTableUI = new List<GameObject>();
    /// <summary>
    /// Index into ListLevel of the chosen level; it is also sent as the level in the waiting list
    /// request.
    /// </summary>
    private int curLevel;

    protected override void Start()
    {
        base.Start();
        UDPConnection.getInstance().sendRequest(RequestDataModel.EnterZone(appConfig.gameID, false));
    }

    public void SelectLevel(int level)
    {
        curLevel = level;
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetWaitingList(level, appConfig.gameID));
    }

    public void PlayNowAction()
    {
        showProgressLoading("Vào bàn...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.QuickPlayGame(true, string.Empty, appConfig.gameID, ListLevel[curLevel].Money));
    }

    private void JoinTable(RoomModel room)
    {
        showProgressLoading("Vào bàn...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGame(false, room.MatchID.ToString(), appConfig.gameID, room.MinBet.ToString()));
    }

    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        // Answers without field 9, or with it at 0, are handled by the base class only.
        if (response["9"] == null || response["9"].ToString() == "0")
        {
            return;
        }
        switch (int.Parse(response["0"].ToString()))
        {
            case 57:
                IList levels = (IList)response["j"];
                for (int i = 0; i < levels.Count; i++)
                {
                    RoomCellModel cell = new RoomCellModel();
                    cell.pasterDataMatch((IDictionary)levels[i]);
                    ListLevel.Add(cell);
                    // The for loop's variable is shared across iterations, so the lambda takes
                    // this copy; otherwise every button would select levels.Count.
                    int level = i;
                    GameObject item = Instantiate(LevelItem);
                    // Copies go beside the hidden template in its parent.
                    item.transform.SetParent(LevelItem.transform.parent);
                    item.name = "Level" + i;
                    item.SetActive(true);
                    item.GetComponent<TableCellItemController>().LoadDataMatch(cell);
                    item.GetComponent<Button>().onClick.AddListener(() => SelectLevel(level));
                }
                // Shows the first level's tables straight away.
                SelectLevel(0);
                break;
            case 83:
                // Rows of the previous list are destroyed before the new ones are built, so a
                // refresh does not stack them.
                foreach (GameObject old in ListTableUI)
                {
                    Destroy(old);
                }
                ListTableUI.Clear();
                foreach (object row in (IList)response["j"])
                {
                    RoomModel room = new RoomModel();
                    room.pasterDataMatch(row.ToString());
                    GameObject item = Instantiate(TableItem);
                    item.transform.SetParent(TableItem.transform.parent);
                    item.name = "Table" + room.MatchID;
                    item.SetActive(true);
                    // For example, table 12 with a 5000 bet, 3 of 4 players and a match under way
                    // reads Bàn 12 - Cược 5K - 3/4 - Đang chơi.
                    item.GetComponent<Text>().text = "Bàn " + room.MatchID + " - Cược " + MPHelper.FormatMoney(room.MinBet) + " - " + room.NumberPlayer + "/" + room.Capacity + (room.IsPlaying ? " - Đang chơi" : string.Empty);
                    item.GetComponent<Button>().onClick.AddListener(() => JoinTable(room));
                    ListTableUI.Add(item);
                }
                break;
        }
    }
}
