using UnityEngine;
using DG.Tweening;

/// <summary>
/// Scene changes after a delay; lastSceneName is the scene the last change left.
/// </summary>
public class ChangeScene {
	public static string lastSceneName = "";

	public static void StartChange (string name, float seconds) {
		DOVirtual.DelayedCall (seconds, () => {
			lastSceneName = Application.loadedLevelName;
			Application.LoadLevel (name);
		});
	}
}
