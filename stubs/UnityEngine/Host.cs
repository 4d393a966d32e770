// Stand-in for the Unity engine's runtime: the frame loop that the player host runs (Host.PlayFrame),
// time, input, the application and its scenes, saved preferences, the screen, Resources and the
// attributes scripts carry. Scenes are not stored: a loaded scene starts empty. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// The host's part: plays one frame of the given length.
	/// </summary>
	public static class Host {
		public static void PlayFrame (float seconds) {
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour part in Parts<MonoBehaviour> (false).Where (p => !p.awake)) {
				if (!part.destroyed && part.gameObject.activeInHierarchy) {
					part.Wake ();
				}
			}
			Each (p => !p.started, p => {
				p.started = true;
				p.Call ("Start");
			});
			Each (p => p.started, p => p.Call ("FixedUpdate"));
			foreach (Rigidbody body in Parts<Rigidbody> (false)) {
				body.Step (Time.deltaTime);
			}
			Each (p => p.started, p => p.Call ("Update"));
			foreach (Invocation due in MonoBehaviour.invokes.Where (i => i.due <= Time.time).OrderBy (i => i.due).ToArray ()) {
				MonoBehaviour.invokes.Remove (due);
				due.owner.Call (due.method);
			}
			Resume (false);
			Resume (true);
			Input.pressed.Clear ();
		}

		static IEnumerable<T> Parts<T> (bool includeInactive) {
			return GameObject.scene.Where (g => g.transform.parent == null).SelectMany (g => g.transform.GetComponentsInChildren<T> (includeInactive)).ToArray ();
		}

		static void Each (Func<MonoBehaviour, bool> pending, Action<MonoBehaviour> message) {
			foreach (MonoBehaviour part in Parts<MonoBehaviour> (false)) {
				if (!part.destroyed && part.awake && part.enabled && part.gameObject.activeInHierarchy && pending (part)) {
					message (part);
				}
			}
		}

		static void Resume (bool endOfFrame) {
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in MonoBehaviour.coroutines.Where (r => r.Value.Current is WaitForEndOfFrame == endOfFrame).ToArray ()) {
				MonoBehaviour.Resume (routine);
			}
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1;
		internal static float time;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public enum KeyCode { Return = 13, Mouse0 = 323 }

	public static class Input {
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;

		/// <summary>
		/// The device's part: the key (or mouse button) goes down and up during the next frame.
		/// </summary>
		public static void Press (KeyCode key) {
			pressed.Add (key);
		}

		public static bool GetKeyUp (KeyCode key) {
			return pressed.Contains (key);
		}

		public static bool GetMouseButtonDown (int button) {
			return pressed.Contains (KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp (int button) {
			return pressed.Contains (KeyCode.Mouse0 + button);
		}
	}

	public static class Application {
		public static string loadedLevelName = "";

		public static bool isPlaying {
			get { return true; }
		}

		public static string dataPath {
			get { return AppContext.BaseDirectory.TrimEnd ('/', '\\'); }
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad; the new scene starts empty.
		/// </summary>
		public static void LoadLevel (string name) {
			loadedLevelName = name;
			foreach (GameObject gameObject in GameObject.scene.Where (g => g.transform.parent == null && !g.kept).ToArray ()) {
				Object.Destroy (gameObject);
			}
		}

		// Nothing is rendered, so the file holds no pixels.
		public static void CaptureScreenshot (string filename) {
			File.WriteAllBytes (filename, new byte[0]);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string> ();

		public static string GetString (string key, string defaultValue) {
			string value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value) {
			values[key] = value;
		}
	}

	public static class Screen {
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Resources {
		/// <summary>
		/// A .prefab file loads as a blank asset object outside the scene, other files as text.
		/// </summary>
		public static Object Load (string path) {
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			string found = Directory.Exists (Path.GetDirectoryName (file)) ? Directory.GetFiles (Path.GetDirectoryName (file), Path.GetFileName (file) + ".*").FirstOrDefault () : null;
			if (found == null) {
				return null;
			}
			if (found.EndsWith (".prefab")) {
				return new GameObject (Path.GetFileName (path), false);
			}
			return new TextAsset { name = Path.GetFileName (path), text = File.ReadAllText (found) };
		}

		public static T[] FindObjectsOfTypeAll<T> () where T : Object {
			return GameObject.scene.SelectMany (g => g.components).OfType<T> ().ToArray ();
		}
	}

	public class ContextMenu : Attribute {
		public ContextMenu (string itemName) {
		}
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class SerializeField : Attribute {
	}
}
