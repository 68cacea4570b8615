/*
 * Holds one scene reference, Dialog, set in the Inspector.
 */
using UnityEngine;

public class CanvasManager : MonoBehaviour
{
    public GameObject Dialog;
}
