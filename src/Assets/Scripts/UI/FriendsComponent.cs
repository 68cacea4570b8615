using UIWidgets;
using UIWidgetsSamples;
using UnityEngine;
using UnityEngine.UI;

using System;

public class FriendsComponent : MonoBehaviour
{
    [SerializeField]
    private GameObject AddFriends;
    [SerializeField]
    private GameObject UnFriends;
    [SerializeField]
    private GameObject Chat;
    [SerializeField]
    private GameObject Avatar;
    [SerializeField]
    private Text UserName;
    [SerializeField]
    private Text Level;
    [SerializeField]
    private Text Money;
    [SerializeField]
    private Text KetBan;
    [SerializeField]
    private Image Online;
    [SerializeField]
    public int Id;
    private bool makefriends;

    void Start()
    {

    }

    void Update()
    {

    }

    public void setDataListFrends(FriendModel userData, int TypeTab)
    {
        ListViewImagesComponent Avatar = this.Avatar.GetComponent<ListViewImagesComponent>();
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            var image = new ListViewImagesItem();
            image.Url = MPHelper.GetAvatarUrl( userData.Avatar);
            image.Height = 70;
            Avatar.SetData(image);
        }
        UserName.text = userData.UserName;
        Level.text = "Level " + userData.Level;
        Money.text = MPHelper.FormatMoney(userData.Money);
        Id = userData.Id;
        Sprite statusSprite;
        if (userData.Online == 1)
        {
            statusSprite = Resources.Load<Sprite>("Image/top/bg_point_green");
        }
        else
        {
            statusSprite = Resources.Load<Sprite>("Image/top/bg_point_red");
        }

        Online.GetComponent<Image>().sprite = statusSprite;
        if (TypeTab == 1)
        {

            UnFriends.SetActive(true);
            makefriends = false;
        }

        if (TypeTab == 2)
        {
            AddFriends.SetActive(true);
            makefriends = true;
        }
    }

    public void UnFriend()
    {
        UDPConnection.getInstance().sendRequest(FriendsComponent.GetMakeFriend(Id, makefriends));
        Destroy(gameObject);
    }


    public static JSONObject GetMakeFriend(int Id, bool makefriends)
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("0", 72);
        data.AddField("a", Id);
        if (makefriends)
        {
            data.AddField("1", 1);
        }
        else
        {
            data.AddField("1", 0);
        }
		#if UNITY_EDITOR
		Debug.Log("<color=blue>REQUEST UDP</color> " + data);
		#endif
		return data;
    }


}
