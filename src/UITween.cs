using UnityEngine;

/// <summary>
/// A named UI panel. The static calls show or hide every panel of a name, hidden ones included.
/// </summary>
public class UITween : MonoBehaviour {
	public string tweenName;

	public static void ShowTween (string name) {
		SetShow (name, true);
	}

	public static void HideTween (string name) {
		SetShow (name, false);
	}

	public static void SetTweenShow (string name) {
		SetShow (name, true);
	}

	static void SetShow (string name, bool show) {
		foreach (UITween tween in Resources.FindObjectsOfTypeAll<UITween> ()) {
			if (tween.tweenName == name) {
				tween.gameObject.SetActive (show);
			}
		}
	}
}
