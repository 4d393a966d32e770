// Stand-in for the DOTween tweening add-on: delayed calls and linear move and rotate tweens,
// advanced in the Update of one hidden object kept across scenes, as the real library does.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback ();

	/// <summary>
	/// One tween of either kind: step gets the share done, 0 to 1, and 1 ends it.
	/// </summary>
	public class Tween {
		internal object id, target;
		internal bool independent;
		internal float duration, elapsed;
		internal System.Action<float> step;

		public Tween SetUpdate (bool isIndependentUpdate) {
			independent = isIndependentUpdate;
			return this;
		}

		public Tween SetId (object id) {
			this.id = id;
			return this;
		}
	}

	class TweenRunner : MonoBehaviour {
		static TweenRunner runner;
		internal static List<Tween> tweens = new List<Tween> ();

		internal static Tween Add (Tween tween) {
			if (runner == null) {
				GameObject go = new GameObject ("[DOTween]");
				DontDestroyOnLoad (go);
				runner = go.AddComponent<TweenRunner> ();
			}
			tweens.Add (tween);
			return tween;
		}

		void Update () {
			foreach (Tween t in tweens.ToArray ()) {
				// Killed by an earlier tween's callback, or its target destroyed: it just ends.
				if (!tweens.Contains (t) || t.target is Transform target && target == null) {
					tweens.Remove (t);
					continue;
				}
				t.elapsed += t.independent ? Time.unscaledDeltaTime : Time.deltaTime;
				float done = t.elapsed >= t.duration ? 1 : t.elapsed / t.duration;
				if (done >= 1) {
					tweens.Remove (t);
				}
				t.step (done);
			}
		}
	}

	public static class DOTween {
		/// <summary>
		/// Ends, without completing, the tweens with that id or that target; returns how many.
		/// </summary>
		public static int Kill (object targetOrId) {
			return TweenRunner.tweens.RemoveAll (t => Equals (t.id, targetOrId) || Equals (t.target, targetOrId));
		}
	}

	public static class DOVirtual {
		public static Tween DelayedCall (float delay, TweenCallback callback, bool ignoreTimeScale = true) {
			return TweenRunner.Add (new Tween { duration = delay, independent = ignoreTimeScale, step = done => {
				if (done >= 1) {
					callback ();
				}
			} });
		}
	}

	public static class ShortcutExtensions {
		public static Tween DOMove (this Transform target, Vector3 endValue, float duration) {
			Vector3 from = target.position;
			return TweenRunner.Add (new Tween { target = target, duration = duration, step = done => target.position = done >= 1 ? endValue : from + (endValue - from) * done });
		}

		public static Tween DORotate (this Transform target, Vector3 endValue, float duration) {
			Quaternion from = target.rotation, to = Quaternion.Euler (endValue);
			float angle = Quaternion.Angle (from, to);
			return TweenRunner.Add (new Tween { target = target, duration = duration, step = done => target.rotation = done >= 1 ? to : Quaternion.RotateTowards (from, to, angle * done) });
		}
	}
}
