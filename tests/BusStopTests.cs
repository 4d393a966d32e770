using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 3: bus stop pick-up, its skip, final drop-off; in a level built as example/ builds it.
public class BusStopTests : SceneTest {
	GameObject cam, skip, end;
	CarParkGameRule rule;
	RCCCarControllerV2 car;
	BusRoadInfo info;
	BusParkMission stop;
	StartPointStockHeap heap;
	FinalParkingPoint final;

	public BusStopTests () {
		cam = new GameObject ("ActionCamera");
		skip = Panel ("SkipButton");
		end = Panel ("LevelComplete");
		rule = Make<CarParkGameRule> (null, 0, 0);
		rule.actionCamera = cam;
		car = rule.userCar = Make<RCCCarControllerV2> (null, -20, 0);
		info = car.gameObject.AddComponent<BusRoadInfo> ();
		info.list = Many<Transform> (car.transform, 6, 6, 5, 4, 3, 2, 1.5f, 2, 0, 2);
		info.list [4].rotation = Quaternion.Euler (0, -90, 0);
		info.getOffPathStart = new[] { info.list [4], info.list [3], info.list [2] };
		for (int i = 0; i < 2; i++) {
			info.swatLists.Add (Person (car.transform, 0, 0));
			info.swatTargetGetOffPositionLists.Add (Spline (car.transform, 4 + 1.5f * i, 5 + i, 3, 3));
		}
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
		final = Make<FinalParkingPoint> (null, 0, 60);
		final.gameObject.AddComponent<ParkArea> ();
		final.policeman = Person (null, 6, 58);
		for (int i = 0; i < 2; i++) {
			final.getOffPathCurvySpline.Add (Spline (null, 3, 62, 6, 61 + 1.5f * i, 9, 61 + 1.5f * i));
		}
	}

	[Fact]
	public void StopPicksUpEveryPrisoner () {
		PickUp ();
		Assert.Equal (2, stop.list.Count);
		Assert.Equal (stop.list, rule.GetCriminalsInCar ());
		Assert.All (info.swatLists, g => Assert.Same (info.list [4], g.walkPoints [g.nowPoint - 1]));
		Assert.False (cam.activeSelf || stop.gameObject.activeSelf);
	}

	[Fact]
	public void SkipInTheLineUpBoardsAndSeatsTheGuardsAtOnce () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => stop.inGetInState));
		stop.Skip (true);
		Play (0.2f);
		Assert.Equal (stop.list, rule.GetCriminalsInCar ());
		Assert.True (PlayUntil (() => car.canControl, 1.5f));
		// The line-up's own wait was killed: boarding does not start again.
		Play (15);
		Assert.Equal (stop.list, rule.GetCriminalsInCar ());
		Assert.False (skip.activeSelf);
	}

	[Fact]
	public void FinalPointDropsEveryPrisonerOff () {
		PickUp ();
		Park (final);
		Play (0.1f);
		Assert.Equal (stop.list, final.list);
		Assert.True (PlayUntil (() => end.activeSelf));
		AssertDroppedOff ();
	}

	[Fact]
	public void FinalSkipEndsTheWalksAtOnce () {
		PickUp ();
		Park (final);
		Assert.True (PlayUntil (() => final.list.Any (p => p.walkToTarget)));
		final.Skip ();
		Assert.True (PlayUntil (() => end.activeSelf, 1.5f));
		AssertDroppedOff ();
	}

	[Theory]
	[InlineData (5, 3)]
	[InlineData (1, 1)]
	public void CreateCriminalSpawnsOneAKeptSplineAndDestroysTheRest (int wanted, int spawned) {
		heap.targetCriminalCount = wanted;
		Play (0.1f);
		Assert.Equal (spawned, stop.list.Count);
		Assert.Equal (spawned + 4, Resources.FindObjectsOfTypeAll<CurvySpline> ().Length);
		Assert.Equal (heap.startPositionCurvySpline, stop.targetGetInStand.positionCurvySpline);
		Assert.All (stop.list, p => Assert.Contains (heap.startPositionCurvySpline, s => s.FirstVisibleControlPoint.Transform.position == p.transform.position));
	}

	[Fact]
	public void ParkAreaWaitsForControlInsideFacingItsWay () {
		Play (0.1f);
		// Facing back, beside the area, then with no control.
		foreach (var pose in new[] { (0f, 180f, true), (3f, 0f, true), (0f, 10f, false) }) {
			car.transform.position = new Vector3 (pose.Item1, 0, 20);
			car.transform.rotation = Quaternion.Euler (0, pose.Item2, 0);
			car.canControl = pose.Item3;
			Play (0.1f);
			Assert.Null (info.currentParkingMission);
		}
		car.canControl = true;
		Play (0.1f);
		Assert.Same (stop, info.currentParkingMission);
		Assert.False (car.canControl);
	}

	[Fact]
	public void BoardingStartsOnceTheLongestLineUpWalkHadItsTime () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => stop.inGetInState));
		Play (stop.list.Max (p => p.walkTime) - 0.1f);
		Assert.False (stop.detect);
		Assert.Empty (rule.GetCriminalsInCar ());
		Play (0.2f);
		Assert.True (stop.detect && skip.activeSelf);
	}

	[Fact]
	public void SkipSwatWalkWhileGuardsGetOffSeatsThemAgain () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => info.swatLists [0].walkToTarget));
		info.SkipSwatWalk (true);
		Assert.True (PlayUntil (() => car.canControl, 1.5f));
		Assert.All (info.swatLists, g => Assert.Same (info.list [4], g.walkPoints.Last ()));
		Assert.Empty (rule.GetCriminalsInCar ());
	}

	[Theory]
	[InlineData (3, 4, 1)]
	[InlineData (3, 6, 0.5f)]
	[InlineData (4, 3, 2)]
	public void NextBoardingWaitsLessForALongerWalk (float first, float second, float wait) {
		foreach (float time in new[] { first, second }) {
			stop.list.Add (Person (null, 0, 0));
			stop.list.Last ().walkTime = time;
		}
		stop.nowindex = 1;
		Assert.Equal (wait, stop.getNextInterval (), 3);
	}

	void ParkAtStop () {
		Play (0.1f);
		Park (stop);
		Play (0.1f);
		Assert.False (car.canControl);
		Assert.True (cam.activeSelf);
	}

	void PickUp () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => car.canControl, 90));
	}

	// As a driver would: in the spot, facing its way.
	void Park (Component spot) {
		car.transform.position = spot.transform.position;
		car.transform.rotation = spot.transform.rotation;
	}

	// Each prisoner stands at the end of a get-off path of the final point.
	void AssertDroppedOff () {
		Assert.Empty (rule.GetCriminalsInCar ());
		Assert.All (stop.list, p => Assert.InRange (p.transform.position.x, 8.7f, 9.3f));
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
