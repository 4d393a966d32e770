/*
 * Each test builds a fresh level, moves the game on with Play for a set time or with PlayUntil for
 * a condition and an optional limit, and then checks the stop, the final point, the car and the
 * rule that lists who rides in the car. ParkAtStop is the common start: after one short frame the
 * car is parked at the stop, and control must then be taken from the car and the camera object
 * turned on. PickUp goes on from there until control returns, and AssertDroppedOff holds the end
 * checks shared by the two drop-off tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Bus stop pick-up, its skip and the final drop-off, in the level example/ builds.
public class BusStopTests : SceneTest {
	Level level;

	// Built after the base class has loaded the empty scene.
	public BusStopTests () {
		level = new Level ();
	}

	[Fact]
	public void StopPicksUpEveryPrisoner () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => level.info.swatLists [0].walkToTarget));
		Assert.Equal (Vector3.one, level.info.swatLists [0].transform.localScale);
		Assert.True (PlayUntil (() => level.car.canControl, 90));
		Assert.Equal (2, level.stop.list.Count);
		Assert.Equal (level.stop.list, level.rule.GetCriminalsInCar ());
		// Every guard must end up a child of the fifth entry of info.list.
		Assert.All (level.info.swatLists, g => Assert.Same (level.info.list [4], g.transform.parent));
		Assert.False (level.cam.activeSelf || level.stop.gameObject.activeSelf);
		// The prisoners ride with the bus.
		Vector3[] seats = level.stop.list.Select (p => p.transform.position + Vector3.forward * 40).ToArray ();
		// The expected seats were taken before the move, so a prisoner at (1, 0, 5) must now be
		// near (1, 0, 45), which holds only if it moves with the car.
		level.car.transform.position += Vector3.forward * 40;
		for (int i = 0; i < seats.Length; i++) {
			Near (seats [i], level.stop.list [i].transform.position);
		}
	}

	[Fact]
	public void SkipInTheLineUpBoardsAndSeatsTheGuardsAtOnce () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => level.stop.inGetInState));
		level.stop.Skip (true);
		Play (0.2f);
		Assert.Equal (level.stop.list, level.rule.GetCriminalsInCar ());
		Assert.True (PlayUntil (() => level.car.canControl, 1.5f));
		// The line-up's own wait was killed: boarding does not start again.
		Play (15);
		Assert.Equal (level.stop.list, level.rule.GetCriminalsInCar ());
		Assert.False (level.skip.activeSelf);
	}

	[Fact]
	public void FinalPointDropsEveryPrisonerOff () {
		PickUp ();
		level.Park (level.final);
		Play (0.1f);
		Assert.Equal (level.stop.list, level.final.list);
		Assert.True (PlayUntil (() => level.end.activeSelf));
		AssertDroppedOff ();
	}

	[Fact]
	public void FinalSkipEndsTheWalksAtOnce () {
		PickUp ();
		level.Park (level.final);
		Assert.True (PlayUntil (() => level.final.list.Any (p => p.walkToTarget)));
		level.final.Skip ();
		Assert.True (PlayUntil (() => level.end.activeSelf, 1.5f));
		AssertDroppedOff ();
	}

	[Theory]
	[InlineData (5, 3)]
	[InlineData (1, 1)]
	public void CreateCriminalSpawnsOneAKeptSplineAndDestroysTheRest (int wanted, int spawned) {
		level.heap.targetCriminalCount = wanted;
		Play (0.1f);
		Assert.Equal (spawned, level.stop.list.Count);
		// One spline per spawned prisoner plus four more: wanting 5 and getting 3 leaves 7
		// splines, and wanting 1 leaves 5.
		Assert.Equal (spawned + 4, Resources.FindObjectsOfTypeAll<CurvySpline> ().Length);
		Assert.Equal (level.heap.startPositionCurvySpline, level.stop.targetGetInStand.positionCurvySpline);
		// Each prisoner must stand on the first visible control point of one of the start splines.
		Assert.All (level.stop.list, p => Assert.Contains (level.heap.startPositionCurvySpline, s => s.FirstVisibleControlPoint.Transform.position == p.transform.position));
	}

	[Fact]
	public void ParkAreaWaitsForControlInsideFacingItsWay () {
		Play (0.1f);
		// Facing back, beside the area, then with no control.
		foreach (var pose in new[] { (0f, 180f, true), (3f, 0f, true), (0f, 10f, false) }) {
			level.car.transform.position = new Vector3 (pose.Item1, 0, 20);
			level.car.transform.rotation = Quaternion.Euler (0, pose.Item2, 0);
			level.car.canControl = pose.Item3;
			Play (0.1f);
			Assert.Null (level.info.currentParkingMission);
		}
		// The last pose, on the area at 10 degrees, is kept and only control changes, so here
		// parking must be accepted.
		level.car.canControl = true;
		Play (0.1f);
		Assert.Same (level.stop, level.info.currentParkingMission);
		Assert.False (level.car.canControl);
	}

	[Fact]
	public void BoardingStartsOnceTheLongestLineUpWalkHadItsTime () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => level.stop.inGetInState));
		// This stops 0.1 before the longest walk time runs out; the next Play goes 0.1 past it.
		Play (level.stop.list.Max (p => p.walkTime) - 0.1f);
		Assert.False (level.stop.detect);
		Assert.Empty (level.rule.GetCriminalsInCar ());
		Play (0.2f);
		Assert.True (level.stop.detect && level.skip.activeSelf);
	}

	[Fact]
	public void SkipSwatWalkWhileGuardsGetOffSeatsThemAgain () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => level.info.swatLists [0].walkToTarget));
		level.info.SkipSwatWalk (true);
		Assert.True (PlayUntil (() => level.car.canControl, 1.5f));
		Assert.All (level.info.swatLists, g => Assert.Same (level.info.list [4], g.walkPoints.Last ()));
		Assert.Empty (level.rule.GetCriminalsInCar ());
	}

	[Theory]
	[InlineData (3, 4, 1)]
	[InlineData (3, 6, 0.5f)]
	[InlineData (4, 3, 2)]
	public void NextBoardingWaitsLessForALongerWalk (float first, float second, float wait) {
		foreach (float time in new[] { first, second }) {
			level.stop.list.Add (Level.Person (null, 0, 0));
			level.stop.list.Last ().walkTime = time;
		}
		// The cases pair walk times: a second walk one second longer than the first gives a wait
		// of 1, three seconds longer gives 0.5 and one second shorter gives 2, checked to three
		// decimal places.
		level.stop.nowindex = 1;
		Assert.Equal (wait, level.stop.getNextInterval (), 3);
	}

	void ParkAtStop () {
		Play (0.1f);
		level.Park (level.stop);
		Play (0.1f);
		Assert.False (level.car.canControl);
		Assert.True (level.cam.activeSelf);
	}

	void PickUp () {
		ParkAtStop ();
		Assert.True (PlayUntil (() => level.car.canControl, 90));
	}

	// Each prisoner stands, at full scale, at the end of a get-off path of the final point.
	void AssertDroppedOff () {
		Assert.Empty (level.rule.GetCriminalsInCar ());
		Assert.All (level.stop.list, p => Assert.InRange (p.transform.position.x, 8.7f, 9.3f));
		Assert.All (level.stop.list, p => Assert.Equal (Vector3.one, p.transform.localScale));
	}
}
