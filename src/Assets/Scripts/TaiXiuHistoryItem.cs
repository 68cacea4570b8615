/*
 * Draws one history dot: SetSelect toggles its highlight border and setHistoryTaiXiu swaps the
 * ImageAdvanced sprite by result.
 */
using UIWidgets;
using UnityEngine;


public class TaiXiuHistoryItem : MonoBehaviour
{
    [SerializeField]
    private GameObject boderSelect;

    [SerializeField]
    private Sprite Dot_Black;

    [SerializeField]
    private Sprite Dot_White;

    [SerializeField]
    private Sprite Dot_Gray;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void SetSelect(bool select)
    {
        this.boderSelect.SetActive(select);
    }

    public void setHistoryTaiXiu(int result)
    {
        // 0 shows the gray dot, 1 the black one, and every other value, negative ones included,
        // the white one.
        if (result == 0)
        {
            base.GetComponent<ImageAdvanced>().sprite = this.Dot_Gray;
        }
        else if (result == 1)
        {
            base.GetComponent<ImageAdvanced>().sprite = this.Dot_Black;
        }
        else
        {
            base.GetComponent<ImageAdvanced>().sprite = this.Dot_White;
        }
    }
}
