using UnityEngine;

/// <summary>
/// The loading scene's part: shown for a frame, then it loads the scene asked for.
/// </summary>
public class Loading : MonoBehaviour {
	public string sceneName;

	public static void LoadScene (string name, string loadingScene) {
		Application.LoadLevel (loadingScene);
		new GameObject ("Loading").AddComponent<Loading> ().sceneName = name;
	}

	void Start () {
		Application.LoadLevel (sceneName);
	}
}
