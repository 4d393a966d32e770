/*
 * Holds a bus's boarding waypoints and moves its swat team off and back onto the bus.
 * SwatGetOffCarGetReady opens the door, and a second later each swat walks out along the get-off
 * start points and then its own spline in reverse, with staggered starts. When Update sees no swat
 * still walking, FinishSwatWalk hands control to the current BusParkMission or FinalParkingPoint.
 * SwatGetInCar walks the swats back along their splines and the bus points, and its finish closes
 * the door and posts BusPeopleGoInOver. inGetInState tells FinishSwatWalk which phase has just
 * ended.
 */
using ExtensityMethodLibrary;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class BusRoadInfo : MonoBehaviour {
	
	/// <summary>
	/// Bus waypoints, shared with BusParkMission.GetGetInPath; the get-in path for swats starts at
	/// swatGetInPointIndex.
	/// </summary>
	public Transform[] list;
	public Transform[] getOffPathStart;

	public int getInInversePointCount = 2;

	public int swatGetInPointIndex = 3;
	public int swatGetOffPointCount = 3;

	public float getInInterval = 2f;
	public float minGetInInterval = 0.75f;

	public int nowindex;

	public bool detect;

	public bool inGetInState =true;

	public List<DancePeople> swatLists=new List<DancePeople>();
	/// <summary>
	/// One spline per swat, matched by index with swatLists.
	/// </summary>
	public List<CurvySpline> swatTargetGetOffPositionLists=new List<CurvySpline>();

	/// <summary>
	/// GetAvailableGetOffPath takes entries from the front of this list, one per call, so it must
	/// not be empty when called.
	/// </summary>
	public List<CurvySpline> getOffTargetUnusedPath = new List<CurvySpline> ();

	public BusParkMission currentParkingMission;

	public FinalParkingPoint finalParkingPoint;

	public AnimatorStateTrigger getIntrigger;
	public AnimatorStateTrigger getOffTrigger;

	void Start()
	{
		for (int i = 0; i < swatTargetGetOffPositionLists.Count; i++) {
			// Splines are refreshed once and auto refresh is turned off, so control points stay
			// fixed while swats follow them.
			swatTargetGetOffPositionLists [i].RefreshImmediately (true, true, false);
			swatTargetGetOffPositionLists [i].AutoRefresh = false;
			swatTargetGetOffPositionLists [i].AutoRefreshLength = false;
			swatTargetGetOffPositionLists [i].AutoRefreshOrientation = false;
		}
		for (int i = 0 ; i < swatLists.Count; i++) {
			
			// Swats wait at the first get-off point at 0.01 scale, in the enter animation, until
			// they are sent out.
			swatLists [i].transform.position = getOffPathStart [0].transform.position;
			swatLists [i].disableObjectWhenFinishGetOn = false;
			swatLists [i].transform.localScale = Vector3.one*0.01f;
			if (getIntrigger != null) {
				swatLists [i].PlayAnimatorState (getIntrigger.enterTargetState);
			}
		}
	}

	public Transform[] GetAvailableGetOffPath()
	{
		List<Transform> targetPath = new List<Transform> ();
		targetPath.AddRange (getOffPathStart);

		CurvySpline unusedPath = getOffTargetUnusedPath [0];
		getOffTargetUnusedPath.Remove (unusedPath);

		// Point 0 is skipped, so the path runs from the start points straight to the spline's
		// second point.
		for (int i = 0; i < unusedPath.ControlPointCount; i++) {

			if (i == 0)
				continue;
			targetPath.Add (unusedPath.ControlPoints [i].Transform);
		}

		return targetPath.ToArray ();



	}
	public void SwatGetOffCarGetReady()
	{
		CarParkGameRule.instanse.ToggleActionCameraView (ActionFlags.GetInOrGetOut);

		if (getIntrigger != null) {
			for (int i = 0; i < swatLists.Count; i++) {
				swatLists [i].PlayAnimatorState (getIntrigger.enterTargetState);
			}
		}

		UITween.ShowTween ("OpenBusDoor");

		DOVirtual.DelayedCall (1, () => {
			
			SwatGetOffCar();
			
		});
	}

	void SwatGetOffCar()
	{
		inGetInState = false;
		for (int i = 0; i < swatLists.Count; i++) {
			swatLists [i].WalkToTarget (GetSwatPath(i,false),false,false,false);
		}

		nowindex = 0;
		// The first swat starts at once and NextPeople staggers the rest.
		swatLists [nowindex].StartWalkToTarget ();
		this.Invoke ("NextPeople", getNextInterval ());
	}

	public void SkipSwatWalk(bool skipAll=false)
	{
		CancelInvoke ("NextPeople");
		// Skipping all during get-off switches to the get-in phase, then 0.1 seconds later skips
		// that walk too.
		if (skipAll) {
			
			if (!inGetInState) {
				nowindex = 0;

				DOTween.Kill ("StartStandInLine");

				inGetInState = true;

				SwatGetInCar ();

				DOVirtual.DelayedCall (0.1f, () => {
					SkipSwatWalk (false);
				});
				return;
			}

		}
		for (int i = 0; i < swatLists.Count; i++) {
			if (nowindex < i) {
				swatLists [i].StartWalkToTarget ();
			}
			swatLists [i].SkipWalk ();

			// This call runs once per swat; in the get-in phase only the first call acts, because
			// SwatGetInCarFinish clears currentParkingMission.
			FinishSwatWalk ();
		}
		CarParkGameRule.instanse.ToggleActionCameraView (ActionFlags.None);
	}

	public void SwatGetOffCarFinish()
	{
		if (currentParkingMission != null) {
			currentParkingMission.StartStandInLineGetReady ();
		} else if (finalParkingPoint != null) {
			finalParkingPoint.GetOffStandInLineGetReady ();
		}
	}

	public void SwatGetInCar()
	{
		inGetInState = true;
		CarParkGameRule.instanse.ToggleActionCameraView (ActionFlags.GetInOrGetOut);
		// Starting from -1 lets NextPeople step to 0 and start the first swat at once.
		nowindex = -1;
		for (int i = 0; i < swatLists.Count; i++) {
			swatLists [i].WalkToTarget (GetSwatPath(i,true),false,true,false);
		}
		NextPeople ();
		CarParkGameRule.instanse.HideSkipButton ();
	}

	public void SwatGetInCarFinish()
	{
		// Only a bus serving a parking mission closes its door and posts the notification.
		if (currentParkingMission != null) {
			currentParkingMission = null;
			finalParkingPoint = null;

			UITween.HideTween ("OpenBusDoor");

			DOVirtual.DelayedCall (1, () => {
				NotificationCenter.DefaultCenter.PostNotification(this,"BusPeopleGoInOver");
			});
		}
	}

	public Transform[] GetSwatPath(int index,bool getIn)
	{
		List<Transform> targetPath = new List<Transform> ();
		if (getIn) {
			CurvySpline targetSpline = swatTargetGetOffPositionLists[index];
			targetSpline.RefreshImmediately (true, true, false);
			for (int i = 0; i < targetSpline.ControlPointCount; i++) {
				
				targetPath.Add (targetSpline.ControlPoints[i].Transform);
			}

			// Getting in follows the spline forward, then bus points from swatGetInPointIndex to
			// the end.
			for (int i = swatGetInPointIndex; i < list.Length; i++) {
				targetPath.Add (list[i]);
			}

		} else {
			// Getting off uses at most swatGetOffPointCount start points and then the spline
			// backwards. Example: a count of 3 and a 4-point spline give 7 waypoints, ending on
			// spline point 0.
			for (int i = 0; i < getOffPathStart.Length; i++) {
				if (i >= swatGetOffPointCount)
					break;
				targetPath.Add (getOffPathStart [i]);
			}

			CurvySpline targetSpline = swatTargetGetOffPositionLists[index];
			targetSpline.RefreshImmediately (true, true, false);
			for (int i = targetSpline.ControlPointCount-1; i >=0; i--) {
				
				targetPath.Add (targetSpline.ControlPoints[i].Transform);
			}

		}

		return targetPath.ToArray ();
	}


	void NextPeople()
	{
		// Setting detect lets Update begin checking for the end of the walk.
		if (!detect) {
			detect = true;
		}
		nowindex++;
		if (nowindex < swatLists.Count) {
			swatLists [nowindex].StartWalkToTarget ();
			this.Invoke ("NextPeople", getNextInterval ());
		}

	}

	void FinishSwatWalk()
	{
		detect = false;
		if (inGetInState) {
			SwatGetInCarFinish ();
		} else {
			SwatGetOffCarFinish ();
		}
	}

	public float getNextInterval()
	{
		// Same stagger rule as the mission; with interval 2 and min 0.75, a walk-time gap of 2 is
		// clamped to 1.25, giving 0.75.
		float result = getInInterval;
		if (nowindex < swatLists.Count) {
			if (nowindex != 0) {
				if (swatLists [nowindex].walkTime > swatLists [nowindex-1].walkTime)
				{
					result -= Mathf.Clamp (swatLists [nowindex].walkTime - swatLists [nowindex - 1].walkTime, 0, result - minGetInInterval);
				}
			}
		} 
		return result;
	}

	void Update () {
		if (detect) {
			// The loop stops at the first swat still walking and reaches the last index only when
			// none is, so an empty swatLists never finishes.
			for (int i = 0; i<swatLists.Count;i++) {
				if (swatLists [i].walkToTarget) {
					break;
				}
				if (i == swatLists.Count - 1) {
					FinishSwatWalk ();
				}

			}
		}

	}



}
