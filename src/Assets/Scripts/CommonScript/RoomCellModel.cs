using System.Collections;
using UnityEngine;


[SelectionBase]
public class RoomCellModel
{
    [SerializeField]
    public double Money;
   
    public void pasterDataMatch(IDictionary MatchData)
    {
        // "6" is required; double.Parse uses the current culture's decimal separator.
        Money = double.Parse(MatchData["6"].ToString());
    }
}
