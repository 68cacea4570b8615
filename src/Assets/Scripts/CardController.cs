using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// One playing card: its id (-1 for a back) and face ("Card/c" + id), raised while selected, grey once faded.
public class CardController : MonoBehaviour
{
    private const float SelectedRaise = 30f;

    public string Id;

    public bool Selected;

    // A card made from the card prefab (Resources "Prefabs/Card") where "from" is, under the parent; a click on it
    // selects it or not.
    public static CardController Make(string card, Transform parent, Vector3 from)
    {
        GameObject cardObject = (GameObject)Instantiate(Resources.Load("Prefabs/Card"), from, Quaternion.identity);
        cardObject.transform.SetParent(parent);
        CardController controller = cardObject.GetComponent<CardController>();
        controller.OpenCard(card);
        cardObject.GetComponent<Button>().onClick.AddListener(() => controller.SetSelect(!controller.Selected));
        return controller;
    }

    public void OpenCard(string card)
    {
        Id = card;
        gameObject.name = "c" + card;
        GetComponent<Image>().sprite = Resources.Load<Sprite>("Card/c" + card);
    }

    public void FadeCard()
    {
        GetComponent<Image>().color = Color.gray;
    }

    public void SetSelect(bool select)
    {
        Selected = select;
        PlaceAt(transform.localPosition.x);
    }

    public void PlaceAt(float x)
    {
        transform.localPosition = new Vector3(x, Selected ? SelectedRaise : 0f, 0f);
    }

    // Its place in Tiến lên's order: by rank, the 3 lowest and the 2 highest, then by suit
    // (id = 13 x suit + rank, rank 1 the ace, 13 the king).
    public int Order()
    {
        int id = int.Parse(Id) - 1;
        return (id % 13 + 11) % 13 * 4 + id / 13;
    }
}
