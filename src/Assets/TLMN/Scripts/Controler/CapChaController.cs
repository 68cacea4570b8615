/*
 * Clears the captcha typed in TxtCapCha and asks the server for a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapChaController : MonoBehaviour
{
	public Text LblCapCha;

	public InputField TxtCapCha;

	public void ReloadCapChaAction()
	{
		TxtCapCha.text = string.Empty;
		UDPConnection.getInstance().sendRequest(RequestDataModel.GetCapCha());
	}
}
