/*
 * Shows or hides the loading panel by toggling its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    public Text Content;

    public void ShowLoading(bool show)
    {
        gameObject.SetActive(show);
    }
}
