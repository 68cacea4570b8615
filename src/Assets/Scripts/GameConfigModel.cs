/*
 * Plain settings fields. ListGameId starts as an empty list rather than null.
 */
using System.Collections.Generic;

public class GameConfigModel
{
    public string Currency;

    public string msgEventSafe;

    public float percentSafe;

    public bool CashOut;

    public string HelpUrl;

    public string HotLine;

    public string HeadLine;

    public List<int> ListGameId = new List<int>();
}
