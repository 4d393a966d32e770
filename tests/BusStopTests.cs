using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 3: bus stop pick-up, its skip, final drop-off; in the level example/ builds.
public class BusStopTests : SceneTest {
	Level level;
	GameObject cam, skip, end;
	CarParkGameRule rule;
	RCCCarControllerV2 car;
	BusRoadInfo info;
	BusParkMission stop;
	StartPointStockHeap heap;
	FinalParkingPoint final;

	public BusStopTests () {
		level = new Level ();
		cam = level.cam;
		skip = level.skip;
		end = level.end;
		rule = level.rule;
		car = level.car;
		info = level.info;
		stop = level.stop;
		heap = level.heap;
		final = level.final;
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
		level.Park (final);
		Play (0.1f);
		Assert.Equal (stop.list, final.list);
		Assert.True (PlayUntil (() => end.activeSelf));
		AssertDroppedOff ();
	}

	[Fact]
	public void FinalSkipEndsTheWalksAtOnce () {
		PickUp ();
		level.Park (final);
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
			stop.list.Add (Level.Person (null, 0, 0));
			stop.list.Last ().walkTime = time;
		}
		stop.nowindex = 1;
		Assert.Equal (wait, stop.getNextInterval (), 3);
	}

	void ParkAtStop () {
		Play (0.1f);
		level.Park (stop);
		Play (0.1f);
		Assert.False (car.canControl);
		Assert.True (cam.activeSelf);
	}

	void PickUp () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => car.canControl, 90));
	}

	// Each prisoner stands at the end of a get-off path of the final point.
	void AssertDroppedOff () {
		Assert.Empty (rule.GetCriminalsInCar ());
		Assert.All (stop.list, p => Assert.InRange (p.transform.position.x, 8.7f, 9.3f));
	}
}
