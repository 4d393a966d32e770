using System;
using System.Linq;
using UnityEngine;
using N = NotificationCenter.Notification;

// The start: plays the host's part for a small level built in code, printing each step.
class Program {
	static float time;

	static void Main () {
		GameObject cam = new GameObject ("ActionCamera"), skip = Panel ("SkipButton"), end = Panel ("LevelComplete");
		Make<Log> (null, 0, 0);
		CarParkGameRule rule = Make<CarParkGameRule> (null, 0, 0);
		rule.actionCamera = cam;
		// Bus: door path (2 turn-around points, outside, door, inside), 2 guards.
		RCCCarControllerV2 car = rule.userCar = Make<RCCCarControllerV2> (null, -20, 0);
		BusRoadInfo info = car.gameObject.AddComponent<BusRoadInfo> ();
		info.list = Many<Transform> (car.transform, 6, 6, 5, 4, 3, 2, 1.5f, 2, 0, 2);
		info.list [4].rotation = Quaternion.Euler (0, -90, 0);
		info.getOffPathStart = new[] { info.list [4], info.list [3], info.list [2] };
		for (int i = 0; i < 2; i++) {
			info.swatLists.Add (Person (car.transform, 0, 0));
			info.swatTargetGetOffPositionLists.Add (Spline (car.transform, 4 + 1.5f * i, 5 + i, 3, 3));
		}
		// Stop: heap with 3 start splines, the line (head last), prisoner prefab.
		BusParkMission stop = Make<BusParkMission> (null, 0, 20);
		rule.missions.Add (stop);
		stop.gameObject.AddComponent<ParkArea> ();
		StartPointStockHeap heap = stop.missionStockHeap = Make<StartPointStockHeap> (null, 7, 14);
		heap.targetCriminalCount = 2;
		heap.policeman = Person (null, 6, 19);
		StandInLine line = stop.targetGetInStand = heap.targetGetInStand = Make<StandInLine> (stop.transform, 0, 0);
		line.standInLineTargetPosition = Many<Transform> (line.transform, 4, -5, 4, -3.5f, 4, -2).ToList ();
		for (int i = 0; i < 3; i++) {
			heap.startPositionCurvySpline.Add (Spline (null, 10, 13 + 1.5f * i, 7, 14 + 1.5f * i, 0, 0));
		}
		line.positionCurvySpline.AddRange (heap.startPositionCurvySpline);
		GameObject prefab = (GameObject)Resources.Load ("Prisoner");
		prefab.AddComponent<Animator> ();
		stop.criminalLoader = stop.gameObject.AddComponent<CriminalLoader> ();
		stop.criminalLoader.criminalPrefabs.Add (prefab.AddComponent<DancePeople> ());
		// Final point: a get-off path per prisoner.
		FinalParkingPoint final = Make<FinalParkingPoint> (null, 0, 60);
		final.gameObject.AddComponent<ParkArea> ();
		final.policeman = Person (null, 6, 58);
		for (int i = 0; i < 2; i++) {
			final.getOffPathCurvySpline.Add (Spline (null, 3, 62, 6, 61 + 1.5f * i, 9, 61 + 1.5f * i));
		}

		Host.PlayFrame (0.02f);
		Func<bool> parked = () => !car.canControl && cam.activeSelf;
		Func<bool> guards = () => info.swatLists.All (g => g.walkPoints != null && g.nowPoint == g.walkPoints.Length);
		Say ("start: " + stop.list.Count + " prisoners spawned, one a kept spline (" + heap.startPositionCurvySpline.Count + " of 3)");
		Drive (car, stop, "bus driven into the stop");
		Step ("ParkOK: control taken, action camera on", parked);
		Step ("guards off at their spots", guards);
		Step ("whistle; the prisoners line up", () => stop.inGetInState);
		Step ("line-up over: boarding, skip button on", () => stop.detect && skip.activeSelf);
		Step ("all prisoners boarded; guards walk back", () => !stop.gameObject.activeSelf);
		Step ("guards on board, skip button off", () => guards () && !skip.activeSelf);
		Step ("bus given back, action camera off", () => car.canControl && !cam.activeSelf);
		Drive (car, final, "bus driven to the final point, prisoners in it: " + rule.GetCriminalsInCar ().Count + "/" + stop.list.Count);
		Step ("ParkOK: control taken, action camera on", parked);
		Step ("the " + final.list.Count + " prisoners get off", () => final.list.Any (p => p.walkToTarget));
		Step ("complete panel shown", () => end.activeSelf);
		Say ("prisoners off the bus: " + stop.list.Count (p => p.gameObject.activeSelf && !p.CurrentIsInSideOfTheBus ()) + "/" + stop.list.Count);
	}

	// As a driver would: in the spot, facing its way.
	static void Drive (Component car, Component spot, string what) {
		car.transform.position = spot.transform.position;
		car.transform.rotation = spot.transform.rotation;
		Say (what);
	}

	static void Step (string what, Func<bool> done) {
		while (!done ()) {
			if ((time += 0.02f) > 300) throw new Exception ("stuck: " + what);
			Host.PlayFrame (0.02f);
		}
		Say (what);
	}

	static void Say (string what) {
		Console.WriteLine ("[{0,4:F1} s] {1}", time, what);
	}

	static GameObject Panel (string name) {
		GameObject panel = new GameObject (name);
		panel.AddComponent<UITween> ().tweenName = name;
		panel.SetActive (false);
		return panel;
	}

	static T Make<T> (Transform parent, float x, float z) where T : Component {
		GameObject made = new GameObject (typeof (T).Name);
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3 (x, 0, z);
		return made.GetComponent<T> () ?? made.AddComponent<T> ();
	}

	static T[] Many<T> (Transform parent, params float[] xz) where T : Component {
		return Enumerable.Range (0, xz.Length / 2).Select (i => Make<T> (parent, xz [2 * i], xz [2 * i + 1])).ToArray ();
	}

	static DancePeople Person (Transform parent, float x, float z) {
		return Make<Animator> (parent, x, z).gameObject.AddComponent<DancePeople> ();
	}

	static CurvySpline Spline (Transform parent, params float[] xz) {
		CurvySpline spline = Make<CurvySpline> (parent, 0, 0);
		Many<CurvySplineSegment> (spline.transform, xz);
		return spline;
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

	void StartStandInLine (N n) => Note (n);
	void BusPeopleGoInOver (N n) => Note (n);
	void StartGetOffStandInLine (N n) => Note (n);
	void MissionComplete (N n) => Note (n);
}
