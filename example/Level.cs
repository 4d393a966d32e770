using System.Linq;
using UnityEngine;

/// <summary>
/// One small level built in code with the game's classes, as the engine would load its scene: the
/// player's bus with its door path and guards, one bus stop and the final parking point.
/// </summary>
public class Level {
	public GameObject cam, skip, end;
	public CarParkGameRule rule;
	public RCCCarControllerV2 car;
	public BusRoadInfo info;
	public BusParkMission stop;
	public StartPointStockHeap heap;
	public FinalParkingPoint final;

	public Level () {
		cam = new GameObject ("ActionCamera");
		skip = Panel ("SkipButton");
		end = Panel ("LevelComplete");
		rule = Make<CarParkGameRule> (null, 0, 0);
		rule.actionCamera = cam;
		// Bus: door path (2 turn-around points, outside, door, inside), 2 guards.
		car = rule.userCar = Make<RCCCarControllerV2> (null, -20, 0);
		info = car.gameObject.AddComponent<BusRoadInfo> ();
		info.list = Many<Transform> (car.transform, 6, 6, 5, 4, 3, 2, 1.5f, 2, 0, 2);
		info.list [4].rotation = Quaternion.Euler (0, -90, 0);
		info.getOffPathStart = new[] { info.list [4], info.list [3], info.list [2] };
		for (int i = 0; i < 2; i++) {
			info.swatLists.Add (Person (car.transform, 0, 0));
			info.swatTargetGetOffPositionLists.Add (Spline (car.transform, 4 + 1.5f * i, 5 + i, 3, 3));
		}
		// Stop: heap with 3 start splines, the line (head last), prisoner prefab.
		stop = Make<BusParkMission> (null, 0, 20);
		rule.missions.Add (stop);
		stop.gameObject.AddComponent<ParkArea> ();
		heap = stop.missionStockHeap = Make<StartPointStockHeap> (null, 7, 14);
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
		final = Make<FinalParkingPoint> (null, 0, 60);
		final.gameObject.AddComponent<ParkArea> ();
		final.policeman = Person (null, 6, 58);
		for (int i = 0; i < 2; i++) {
			final.getOffPathCurvySpline.Add (Spline (null, 3, 62, 6, 61 + 1.5f * i, 9, 61 + 1.5f * i));
		}
	}

	// As a driver would: in the spot, facing its way.
	public void Park (Component spot) {
		car.transform.position = spot.transform.position;
		car.transform.rotation = spot.transform.rotation;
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

	public static DancePeople Person (Transform parent, float x, float z) {
		return Make<Animator> (parent, x, z).gameObject.AddComponent<DancePeople> ();
	}

	static CurvySpline Spline (Transform parent, params float[] xz) {
		CurvySpline spline = Make<CurvySpline> (parent, 0, 0);
		Many<CurvySplineSegment> (spline.transform, xz);
		return spline;
	}
}
