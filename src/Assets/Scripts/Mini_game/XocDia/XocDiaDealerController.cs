/*
 * Toggles whether BtnBoCai and an array of action buttons can be clicked. UpdateUIAction disables
 * them all, UpdateUIMatchEnd enables one side and disables the other, and UpdateBtnBauCua sets a
 * single action button.
 */
using UnityEngine;
using UnityEngine.UI;

public class XocDiaDealerController : MonoBehaviour
{
    [SerializeField]
    private Button[] ButtonActions;
    [SerializeField]
    public Button BtnBoCai;

    public void SelectButton(int _action)
    {
    }

    public void UpdateUIAction()
    {
        BtnBoCai.interactable = false;
        foreach (Button btn in ButtonActions)
        {
            btn.interactable = false;
        }
    }

    public void UpdateUIMatchEnd(bool _end)
    {
        if (_end)
        {
            BtnBoCai.interactable = true;
            foreach (Button btn in ButtonActions)
            {
                btn.interactable = false;
            }
        }
        else
        {
            BtnBoCai.interactable = false;
            foreach (Button btn in ButtonActions)
            {
                btn.interactable = true;
            }
        }
    }

    public void UpdateBtnBauCua(int type, bool show)
    {
        // type indexes ButtonActions directly, so it must lie between 0 and the array length minus
        // one, or IndexOutOfRangeException is thrown.
        ButtonActions[type].interactable = show;
    }
}
