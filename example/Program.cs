/*
 * Plays the level built by Level frame by frame, as the engine would, and prints each game step
 * with the simulated time. Main waits on one condition after another with Step, which advances
 * 0.02 s frames until the condition holds. Drive parks the bus in a spot without playing a frame.
 * The next frame's ParkArea check sees the bus there. The shared static time grows only inside
 * Step, so Say's stamps count just the frames Step played.
 */
using System;
using System.Linq;
using UnityEngine;
using N = NotificationCenter.Notification;

// The start: plays the host's part for a small level built in code, printing each step.
class Program {
	static float time;

	static void Main () {
		new GameObject ("Log").AddComponent<Log> ();
		Level level = new Level ();
		RCCCarControllerV2 car = level.car;
		BusRoadInfo info = level.info;
		BusParkMission stop = level.stop;
		FinalParkingPoint final = level.final;
		// This first frame wakes and starts every part, so CarParkGameRule.Start has spawned the
		// prisoners before the next lines read the stop's list.
		Host.PlayFrame (0.02f);
		Func<bool> parked = () => !car.canControl && level.cam.activeSelf;
		// A guard counts as arrived only once it has a path and nowPoint has reached its length,
		// so a guard with no path yet fails this check.
		Func<bool> guards = () => info.swatLists.All (g => g.walkPoints != null && g.nowPoint == g.walkPoints.Length);
		Say ("start: " + stop.list.Count + " prisoners spawned, one a kept spline (" + level.heap.startPositionCurvySpline.Count + " of 3)");
		Drive (level, stop, "bus driven into the stop");
		Step ("ParkOK: control taken, action camera on", parked);
		Step ("guards off at their spots", guards);
		Step ("whistle; the prisoners line up", () => stop.inGetInState);
		Step ("line-up over: boarding, skip button on", () => stop.detect && level.skip.activeSelf);
		Step ("all prisoners boarded; guards walk back", () => !stop.gameObject.activeSelf);
		Step ("guards on board, skip button off", () => guards () && !level.skip.activeSelf);
		Step ("bus given back, action camera off", () => car.canControl && !level.cam.activeSelf);
		Drive (level, final, "bus driven to the final point, prisoners in it: " + level.rule.GetCriminalsInCar ().Count + "/" + stop.list.Count);
		Step ("ParkOK: control taken, action camera on", parked);
		Step ("the " + final.list.Count + " prisoners get off", () => final.list.Any (p => p.walkToTarget));
		Step ("complete panel shown", () => level.end.activeSelf);
		Say ("prisoners off the bus: " + stop.list.Count (p => p.gameObject.activeSelf && !p.CurrentIsInSideOfTheBus ()) + "/" + stop.list.Count);
	}

	static void Drive (Level level, Component spot, string what) {
		level.Park (spot);
		Say (what);
	}

	static void Step (string what, Func<bool> done) {
		while (!done ()) {
			// The stamp moves before the frame plays. The 300 s cap stops a hung condition after
			// 15000 frames at 0.02 s.
			if ((time += 0.02f) > 300) throw new Exception ("stuck: " + what);
			Host.PlayFrame (0.02f);
		}
		Say (what);
	}

	static void Say (string what) {
		Console.WriteLine ("[{0,4:F1} s] {1}", time, what);
	}
}

// Prints each notification as it is posted.
class Log : MonoBehaviour {
	void Awake () {
		foreach (string name in "StartStandInLine BusPeopleGoInOver StartGetOffStandInLine MissionComplete".Split (' '))
			NotificationCenter.DefaultCenter.AddObserver (this, name);
	}

	void Note (N n) {
		Console.WriteLine ("        notification " + n.name + " from " + n.sender.GetType ().Name);
	}

	/// <summary>
	/// Each handler must carry its notification's name and take one Notification, since
	/// NotificationCenter finds it by that name and signature.
	/// </summary>
	void StartStandInLine (N n) => Note (n);
	void BusPeopleGoInOver (N n) => Note (n);
	void StartGetOffStandInLine (N n) => Note (n);
	void MissionComplete (N n) => Note (n);
}
