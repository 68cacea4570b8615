/*
 * Fills one event row. setDataEvent shows the comment and date text, stores the event id, and
 * always activates the new marker whatever the event's data.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

public class EventCellCompoment : MonoBehaviour {
    [SerializeField]
    public GameObject ImgNew;
    [SerializeField]
    public Text TxtComment;
    [SerializeField]
    public Text TxtDate;
    [SerializeField]
    public int Id;
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {

    }
    public void setDataEvent(EventModel eventData)
    {   
        ImgNew.SetActive(true);

         TxtComment.text = eventData.Comment;
         TxtDate.text = eventData.Date;
         Id = eventData.Id;
    }

}
