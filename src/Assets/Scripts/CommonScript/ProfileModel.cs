/*
 * Fills a serializable user profile from a response dictionary. Keys "3", "b", "4", "5", "c", "d"
 * and "a" are required. Keys "e" through "n" are optional and overwrite their field only when
 * present, so a reused object keeps older values for any absent key.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ProfileModel
{
    [SerializeField]
    public int Uid;
    [SerializeField]
    public string Birthday;
    [SerializeField]
    public int Sex;
    [SerializeField]
    public string Avatar;
    [SerializeField]
    public int Vip;
    [SerializeField]
    public long Experience;
    [SerializeField]
    public string UserName;
    [SerializeField]
    public int Level;
    [SerializeField]
    public int LoseMatches;
    [SerializeField]
    public bool Owner;
    [SerializeField]
    public int WinMatches;
    [SerializeField]
    public long Money;
    [SerializeField]
    public int Friend;
    /// <summary>
    /// Starts empty rather than null, so FullName is a usable string even when "n" never arrives.
    /// </summary>
    [SerializeField]
    public string FullName = string.Empty;
    [SerializeField]
    public string PhoneNumber;
    [SerializeField]
    public string EmailAdress;
    [SerializeField]
    public string IdCard;

    public void PasterDataInGame(IDictionary response)
    {
        Uid = int.Parse(response["3"].ToString());
        Avatar = response["b"].ToString();
        UserName = response["4"].ToString();
        Money = long.Parse(response["5"].ToString());
        Level = int.Parse(response["c"].ToString());
        Experience = long.Parse(response["d"].ToString());
        // Each optional key is checked for null first, because ToString on a null value would
        // throw.
        if (response["e"] != null)
        {
            PhoneNumber = response["e"].ToString();
        }

        if (response["f"] != null)
        {
            EmailAdress = response["f"].ToString();
        }
        if (response["g"] != null)
        {
            IdCard = response["g"].ToString();
        }
        if (response["h"] != null)
        {
            WinMatches = int.Parse(response["h"].ToString());
        }
        if (response["k"] != null)
        {
            LoseMatches = int.Parse(response["k"].ToString());
        }
        // Friend is parsed as short, so values outside -32768..32767 throw OverflowException.
        if (response["l"] != null)
        {
            Friend = short.Parse(response["l"].ToString());
        }
        if (response["m"] != null)
        {
            Vip = int.Parse(response["m"].ToString());
        }
        if (response["n"] != null)
        {
            FullName = response["n"].ToString();
        }
        // Sex is read last, so if "a" is missing or non-numeric the exception comes after every
        // other field has been assigned.
        Sex = short.Parse(response["a"].ToString());
    }
}
