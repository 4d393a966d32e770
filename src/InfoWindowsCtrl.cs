using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The yes/no dialog, hidden until AddInfo. Its Yes button sends yesMethod to the target; No closes
/// it, sending noMethod when one is set.
/// </summary>
public class InfoWindowsCtrl : MonoBehaviour {
	public Text infoText;
	public GameObject noButton;

	static InfoWindowsCtrl instance;
	GameObject target;
	string yesMethod;
	string noMethod;

	void Awake () {
		instance = this;
		gameObject.SetActive (false);
	}

	public static void AddInfo (GameObject target, string info, string yesMethod, bool onlyYes, string noMethod) {
		instance.target = target;
		instance.yesMethod = yesMethod;
		instance.noMethod = noMethod;
		instance.infoText.text = info;
		instance.noButton.SetActive (!onlyYes);
		instance.gameObject.SetActive (true);
	}

	public static void ClearInfo () {
		instance.gameObject.SetActive (false);
	}

	// Closed first, so that the answer may open the dialog again.
	public void OnYes () {
		ClearInfo ();
		target.SendMessage (yesMethod);
	}

	public void OnNo () {
		ClearInfo ();
		if (noMethod != "") {
			target.SendMessage (noMethod);
		}
	}
}
