/*
 * Binds four settings toggles to the shared BaseGameController.appConfig. Start copies the stored
 * values into the toggles, and OnToggleChange writes the changed value back, switches the
 * background music object on or off, and saves. With ShowHideBackground set, each toggle's first
 * child is visible only while that toggle is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour {
	[SerializeField]Toggle
		_swBgMusic,
		_swSound,
		_swVibrate,
		_swInvited;
	
	public bool ShowHideBackground = false;
	
	// Use this for initialization
	void Start () 
	{
		_swBgMusic.isOn = BaseGameController.appConfig.BackGroundSound;
		_swSound.isOn = BaseGameController.appConfig.InGameSound;
		_swVibrate.isOn = BaseGameController.appConfig.Vibrate;
		_swInvited.isOn = BaseGameController.appConfig.Invited;
		
		if (ShowHideBackground) {
			showHideBackground (_swBgMusic);
			showHideBackground (_swSound);
			showHideBackground (_swVibrate);
			showHideBackground (_swInvited);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnToggleChange(Toggle toggle) 
	{
		// The switch that fired is found by reference. Any toggle not listed here still triggers a
		// save.
		if (toggle == _swBgMusic) {
			BaseGameController.appConfig.BackGroundSound = _swBgMusic.isOn;
			
			if (_swBgMusic.isOn) {
				// The activeSelf checks mean SetActive runs only when the music object's state
				// actually changes.
				if(!BaseGameController.MusicBg.activeSelf)
				{
					BaseGameController.MusicBg.SetActive(true);
				}
			} else {
				if(BaseGameController.MusicBg.activeSelf)
				{
					BaseGameController.MusicBg.SetActive(false);
				}
			}
		} else if (toggle == _swInvited) {
			BaseGameController.appConfig.Invited = _swInvited.isOn;
		} else if (toggle == _swVibrate) 
		{
			BaseGameController.appConfig.Vibrate = _swVibrate.isOn;
		} else if (toggle == _swSound) {
			BaseGameController.appConfig.InGameSound = _swSound.isOn;
		}
		BaseGameController.appConfig.SaveAppConfig();
		if (ShowHideBackground) {
			showHideBackground(toggle);
		}
	}
	
	private void showHideBackground(Toggle toggle)
	{
		toggle.transform.GetChild (0).gameObject.SetActive (!toggle.isOn);
	}
}
