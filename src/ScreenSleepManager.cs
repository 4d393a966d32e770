/*
 * Keeps the screen awake while the app is in focus or running. It returns the timeout to the
 * system setting on pause, focus loss or quit, and each direction can be switched off in the
 * Inspector. Only the first instance survives and persists across scene loads.
 */
using UnityEngine;


/// <summary>
/// 防止Unity遊戲裡面螢幕進入待機
/// </summary>
public class ScreenSleepManager : MonoBehaviour {

	[SerializeField]
	bool disableScreenSleepWhenFocuson = true;
	[SerializeField]
	bool enableScreenSlepWhenQuit = true;

	static ScreenSleepManager _instance = null;

	void Reset()
	{
		// Runs when the component is added or reset in the editor, and names the object after the
		// type.
		gameObject.name = typeof(ScreenSleepManager).ToString ();
	}

	// Use this for initialization
	void Start () {
		
		if (_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		_instance = this;
		DontDestroyOnLoad (gameObject);
	}
	
	void OnApplicationPause (bool pauseStatus) {

		if (pauseStatus == false ) {
			SetScreenNeverSleep ();
		} else {
			SetScreenSleepWithSystemSetting();
		}
		Debug.Log("OnApplicationPause : " + pauseStatus + " Sleep Time Out "+ Screen.sleepTimeout);
	}

	void OnApplicationFocus (bool focusStatus) {
		
		
		if (focusStatus== true ) {
			SetScreenNeverSleep ();
		} else {
			SetScreenSleepWithSystemSetting ();
		}
		
		Debug.Log("OnApplicationFocus : " + focusStatus + " Sleep Time Out "+ Screen.sleepTimeout);
	}

	void OnApplicationQuit(){
		SetScreenSleepWithSystemSetting ();
		Debug.Log("OnApplicationQuit :  Sleep Time Out "+ Screen.sleepTimeout);
	}

	public void SetScreenNeverSleep(){

		if (disableScreenSleepWhenFocuson) {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

	}

	public void SetScreenSleepWithSystemSetting ()
	{
		// This flag gates every return to the system setting, including pause and focus loss, not
		// only quit.
		if (enableScreenSlepWhenQuit) {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
	}




}
