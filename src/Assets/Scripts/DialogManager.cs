/*
 * The dialog's visibility is its GameObject's active flag. btn1 and the close button both hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    public Text contentText;

    public GameObject btn1;

    public GameObject btn2;

    public Button btnClose;

    void Awake()
    {
        // the buttons that answer the dialog also close it
        btn1.GetComponent<Button>().onClick.AddListener(CloseAction);
        btnClose.onClick.AddListener(CloseAction);
    }

    public void setNotificationText(string text)
    {
        contentText.text = text;
    }

    /// <summary>
    /// Deactivating the object also hides all of its children.
    /// </summary>
    public void showDialog(bool show)
    {
        gameObject.SetActive(show);
    }

    public void CloseAction()
    {
        showDialog(false);
    }
}
