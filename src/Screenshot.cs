/*
 * Captures a PNG screenshot when Return is released or the context menu item is chosen, keeping
 * one instance as the static reference. Capture waits for the end of the frame, then writes to the
 * folder stored under PlayerPrefs key "Location" (default: data path), named by scene plus current
 * time.
 */
using System;
using UnityEngine;
using System.Collections;

public class Screenshot : MonoBehaviour {
    public static Screenshot instance = null;

    void Reset() {
        this.gameObject.name = typeof(Screenshot).ToString();
    }

    // Use this for initialization
    void Start () {
        // A second copy whose Start runs later destroys its own GameObject, so the first one
        // started stays as instance.
        if (instance != null && instance != this) {
            Destroy (this.gameObject);
        } else {
            instance = this;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Return)) {
            GetScreenShot ();
        }
    }

    [ContextMenu("GetScreenShot")]
    public void GetScreenShot () {
        StartCoroutine(StartGetScreenShot());
    }

    public IEnumerator StartGetScreenShot () {
        // Waiting until the frame finishes rendering means the capture holds the complete frame.
        yield return new WaitForEndOfFrame ();
        Application.CaptureScreenshot (GetPreFileLocation () + FolderSeparatedStr () + GetFileName () + ".png");
    }

    public string FolderSeparatedStr() {
        // The separator follows the style the data path already uses.
        if (Application.dataPath.Contains ("/")) {
            return "/";
        } else {
            return "\\";
        }
    }

    public string GetFileName () {

        DateTime now = DateTime.Now;
        string fileName = string.Empty;

        fileName += GetSceneName ();

        // Fields are not zero-padded and follow the scene name directly, so 9:05:03 yields
        // "Main9-5-3" after the date parts.
        fileName = fileName + now.Year + "-" + now.Month + "-" + now.Day + "-" + now.Hour + "-" + now.Minute + "-" + now.Second;
        return fileName;
    }

    public string GetPreFileLocation () {
        return PlayerPrefs.GetString ("Location", Application.dataPath);

    }

    public void SaveFileLocationHistroy (string targetLocation) {
        // Later captures pick up this folder through GetPreFileLocation.
        PlayerPrefs.SetString ("Location", targetLocation);
    }

    public string GetSceneName () {
        return UnityEngine.Application.loadedLevelName;
    }
}
