/*
 * Toggles the win and lose markers. The money overload shows Win for positive amounts, Lose for
 * negative amounts, and hides both at zero. The string overload loads a Resources sprite into
 * Win's child image, or hides both markers when the path is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndMatchImageComponent : MonoBehaviour
{
    [SerializeField]
    public GameObject Win;
    [SerializeField]
    public GameObject Lose;
    public void updateIcon(long money)
    {
        Win.SetActive(money > 0);
        Lose.SetActive(money < 0);
    }
    public void updateIcon(string sprite)
    {
        if(sprite.Length<=0)
        {
            Win.SetActive(false);
	        Lose.SetActive(false);
            return;
        }
        else
        {
            Lose.SetActive(false);
            Win.SetActive(true);
            Sprite _Sprite = Resources.Load(sprite, typeof(Sprite)) as Sprite;
            Win.GetComponentInChildren<Image>().enabled = true;
            Win.GetComponentInChildren<Image>().sprite = _Sprite;
        }
    }
}
