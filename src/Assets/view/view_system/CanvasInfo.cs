/*
 * Logs the RectTransform's width and height and the transform's lossy scale and local x scale at
 * start.
 */
using UnityEngine;

public class CanvasInfo : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("width: " + GetComponent<RectTransform>().rect.width);
        Debug.Log("height: " + GetComponent<RectTransform>().rect.height);
        Debug.Log("lossyScale: " + transform.lossyScale);
        Debug.Log("localScale: " + transform.localScale.x);
    }

    private void Update()
    {
    }
}
