/*
 * Copies the "title", "date" and "content" entries of a response dictionary into three serialized
 * string fields on a MonoBehaviour.
 */
using System.Collections;
using UnityEngine;

public class EventDetailModel : MonoBehaviour
{
 [SerializeField]
 public string Content;
    [SerializeField]
    public string Title;
    [SerializeField]
    public string Date;

 public void PasterDataInGame(IDictionary response)
    {
        Title = response["title"].ToString();
        Date = response["date"].ToString();
        Content = response["content"].ToString();
    }
}
