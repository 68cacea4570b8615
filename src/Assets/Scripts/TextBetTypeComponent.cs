using UnityEngine;
using UnityEngine.UI;


public class TextBetTypeComponent : MonoBehaviour
{
    private Sprite getSpriteWithName(string nameSprite)
    {
        Sprite[] array = Resources.LoadAll<Sprite>("Image/xito");
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].name == nameSprite)
            {
                return array[i];
            }
        }
        return null;
    }

    public void UpdateStatusBet(int betType)
    {
        string text = string.Empty;
        switch (betType)
        {
        case -1:
            text = "icon_text_upbo";
            break;
        case 0:
            text = "icon_text_xembai";
            break;
        case 1:
            text = "icon_text_theo";
            break;
        case 2:
            text = "icon_text_to";
            break;
        case 3:
            text = "icon_text_tohet";
            break;
        case 4:
            text = "icon_text_bao";
            break;
        case 5:
            text = "icon_text_fold";
            break;
        }
        Debug.Log("update Status bet" + betType);
        base.GetComponent<Image>().sprite = this.getSpriteWithName(text);
        base.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        TweenScale component = TweenScale.Begin(base.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
        component.onFinished.Clear();
    }
}
