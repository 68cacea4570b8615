/*
 * Holds a round's match id, history, counts, bet totals, status and remaining time as serializable
 * public fields, with no parsing or behavior of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class TaiXiuModel
{
    [SerializeField]
    public string MatchID;
    [SerializeField]
    public string History;
    [SerializeField]
    public int NumbTai;
    [SerializeField]
    public int NumbXiu;
    [SerializeField]
    public int MatchStatus;
    [SerializeField]
    public double TotalTaiBet;
    [SerializeField]
    public double TotalXiuBet;
    [SerializeField]
    public double TaiBet;
    [SerializeField]
    public double XiuBet;
    [SerializeField]
    public int TimeRemain;
  
}
