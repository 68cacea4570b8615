/*
 * Pairs a user id with a rank as serializable fields, without any parsing.
 */
using System;
using UnityEngine;

[Serializable]
public class TienLenToiListModel
{
    [SerializeField]
    public int uid;
    [SerializeField]
    public int rank;
}
