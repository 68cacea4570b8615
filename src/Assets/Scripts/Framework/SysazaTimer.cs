using UnityEngine;

public class SysazaTimer : MonoBehaviour
{
    [SerializeField]
    public float timeRemaining = 15.0f;
    [SerializeField]
    public bool isRepeat = true;
    [SerializeField]
    public JSONObject dataSend = RequestDataModel.PingToServer();

    // Start is called before the first frame update
    void Start()
    {
        timeRemaining = 15.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down by frame time. If dataSend is null, DoSendData returns before resetting, so
        // the check runs again every frame.
        timeRemaining -= Time.deltaTime;
        if (timeRemaining <= 0)
        {
            DoSendData();
        }
    }

    private void DoSendData()
    {
        if (dataSend == null)
        {
            return;
        }
        timeRemaining = 15.0f;
        UDPConnection.getInstance().sendRequest(dataSend);
    }

}
