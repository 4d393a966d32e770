using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a new empty scene and plays frames as the engine would.
/// </summary>
public abstract class SceneTest : IDisposable {
	protected SceneTest () {
		Time.timeScale = 1;
		Application.LoadLevel ("Test");
	}

	// Plays out the delayed calls a test leaves behind, so none reaches the next test.
	public void Dispose () {
		Play (3);
		Application.LoadLevel ("Test");
	}

	protected static T Make<T> (string name = "part", Transform parent = null) where T : Component {
		GameObject gameObject = new GameObject (name);
		gameObject.transform.parent = parent;
		return gameObject.GetComponent<T> () ?? gameObject.AddComponent<T> ();
	}

	protected static void Near (Vector3 expected, Vector3 actual) {
		Xunit.Assert.True ((expected - actual).magnitude < 0.01f, expected + " != " + actual);
	}

	protected static void Play (float seconds) {
		for (float played = 0; played < seconds; played += 0.02f) {
			Host.PlayFrame (0.02f);
		}
	}

	protected static bool PlayUntil (Func<bool> done, float maxSeconds = 60) {
		for (float played = 0; played < maxSeconds && !done (); played += 0.02f) {
			Host.PlayFrame (0.02f);
		}
		return done ();
	}
}
