using UnityEngine;
using UnityEngine.UI;

public class XocDiaChipItem : MonoBehaviour
{
    [SerializeField]
    private GameObject BgSelect;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// BgSelect must be assigned in the Inspector or this throws.
    /// </summary>
    public void SetSelectChip(bool select)
    {
        BgSelect.SetActive(select);
    }
}
