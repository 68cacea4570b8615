/*
 * Checks internet availability on start. When there is no connection, it queues a notification
 * dialog on the main thread, and closing that dialog loads LoginScene. When there is a connection,
 * it creates a ping and records the time it started. On every fixed update it passes a call to the
 * UDP connection singleton's StartReceiveData to the threading library's Task.Run.
 */
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using BeardedManStudios.Threading;
using UnityEngine.UI;
using static SYSAZAClientUtil;


public class SocketReceivedThread : MonoBehaviour
{
    private const string pingAddress = "8.8.8.8";
    private const float waitingTime = 2f;
    Ping ping;
    float pingStartTime;

    public void Start()
    {
        // Returning early here skips creating the ping, so ping stays null while there is no
        // connection.
        if (!checkInternetAvail())
        {
            InternetIsNotAvailable();
            return;
        }
        ping = new Ping(pingAddress);
        pingStartTime = Time.time;

    }
    public void FixedUpdate()
    {
        // FixedUpdate runs once per physics step, so a new receive call is queued at the fixed
        // timestep rate.
        Task.Run(delegate
        {
            UDPConnection.getInstance().StartReceiveData();
        }, 0);
    }
    private void InternetIsNotAvailable()
    {
        Debug.Log("No Internet :(");
        string msg = "Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.";
        // The dialog is built inside the dispatcher's queued action so that Instantiate and the UI
        // calls run on Unity's main thread.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            GameObject notificationPrefab = Instantiate(GameUIInstance.GetNotificationOutGame());
            notificationPrefab.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText(msg);
            notificationPrefab.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
            notificationPrefab.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.onClick.AddListener(() =>
            {
               SceneManager.LoadScene("LoginScene");
            });
        });

    }
    private void InternetAvailable()
    {
        Debug.Log("Internet is available! ;)");

    }

}
