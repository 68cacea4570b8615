using UnityEngine;
using UnityEngine.UI;

public class TableCellItemController : MonoBehaviour
{
    [SerializeField]
    private Text Money;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Money must be assigned in the Inspector; MPHelper formats the value.
    /// </summary>
    public void LoadDataMatch(RoomCellModel MatchData)
    {
        Money.text = MPHelper.FormatMoney(MatchData.Money);     
    }
}
