// Stand-in for the cross-platform input add-on: named buttons and axes, set by on-screen controls
// (and the host) and read by the game; no device.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static HashSet<string> buttons = new HashSet<string> ();
		static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetButton (string name) {
			return buttons.Contains (name);
		}

		public static float GetAxis (string name) {
			float value;
			axes.TryGetValue (name, out value);
			return value;
		}

		public static void SetButtonDown (string name) {
			buttons.Add (name);
		}

		public static void SetButtonUp (string name) {
			buttons.Remove (name);
		}

		public static void SetAxis (string name, float value) {
			axes[name] = value;
		}
	}
}
