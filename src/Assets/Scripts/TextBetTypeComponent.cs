/*
 * Shows a bet action icon loaded from the Resources folder Image/xito and pops it in with a scale
 * tween.
 */
using UnityEngine;
using UnityEngine.UI;


public class TextBetTypeComponent : MonoBehaviour
{
    /// <summary>
    /// Loads every sprite in the folder on each call and returns the first one whose name matches
    /// exactly, or null.
    /// </summary>
    private Sprite getSpriteWithName(string nameSprite)
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>("Image/xito");
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == nameSprite)
            {
                return sprites[i];
            }
        }
        return null;
    }

    public void UpdateStatusBet(int betType)
    {
        string spriteName = string.Empty;
        // Values -1 through 5 map to sprite names; any other betType keeps the empty name for the
        // lookup.
        switch (betType)
        {
        case -1:
            spriteName = "icon_text_upbo";
            break;
        case 0:
            spriteName = "icon_text_xembai";
            break;
        case 1:
            spriteName = "icon_text_theo";
            break;
        case 2:
            spriteName = "icon_text_to";
            break;
        case 3:
            spriteName = "icon_text_tohet";
            break;
        case 4:
            spriteName = "icon_text_bao";
            break;
        case 5:
            spriteName = "icon_text_fold";
            break;
        }
        Debug.Log("update Status bet" + betType);
        base.GetComponent<Image>().sprite = this.getSpriteWithName(spriteName);
        // The icon starts at half size and grows to full size over 0.2 seconds; clearing
        // onFinished leaves no finish callbacks on the tween.
        base.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        TweenScale tween = TweenScale.Begin(base.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
        tween.onFinished.Clear();
    }
}
