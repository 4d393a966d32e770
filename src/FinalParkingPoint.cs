/*
 * Runs the end of a bus parking mission. ParkOK takes the arriving object, locks the player's car,
 * gathers the criminals riding in it and gives the refreshed get-off splines to that object's road
 * info. GetOffStandInLineGetReady must come after ParkOK because it reads info. It whistles, and a
 * second later StartGetOffCar releases passengers one at a time on timed Invokes. Update then
 * posts MissionComplete once every passenger has stopped walking.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class FinalParkingPoint : MonoBehaviour {
	public BusRoadInfo info;
	int nowindex = 0;
	bool detect = false;
	public CarParkGameRule gameRule;
	public DancePeople policeman;
	public float getInInterval = 2f;
	public float minGetInInterval = 1f;
	public List<DancePeople> list = new List<DancePeople>();
	public List<CurvySpline> getOffPathCurvySpline = new List<CurvySpline>();
	void Start() {
		gameRule = CarParkGameRule.instanse;
	}
	void ParkOK (GameObject obj){
		CarParkGameRule.instanse.userCar.canControl = false;
		info = obj.GetComponent<BusRoadInfo>();
		info.finalParkingPoint = this;
        list.AddRange(gameRule.GetCriminalsInCar());
        for (int i = 0; i < getOffPathCurvySpline.Count; i++)
        {
            getOffPathCurvySpline[i].RefreshImmediately(true, true, false);
        }
		info.getOffTargetUnusedPath = getOffPathCurvySpline;
		info.SwatGetOffCarGetReady();
        // Scaling to zero hides the point but leaves the component running, so Update can still
        // detect the finish.
        this.transform.localScale = Vector3.zero;
    }
	public void GetOffStandInLineGetReady(){
		if (info.getIntrigger != null) {
			for (int i = 0; i < list.Count; i++) {
				list[i].PlayAnimatorState(info.getIntrigger.enterTargetState);
			}
		}
		policeman.PlayWhistle();
		Invoke ("StartGetOffCar", 1f);
		DOVirtual.DelayedCall (.5f, delegate {
			NotificationCenter.DefaultCenter.PostNotification(this,"StartGetOffStandInLine");
		});
	}
	void StartGetOffCar(){
		detect = true;
		nowindex = 0;
        // The comparer sets the order in which passengers leave.
        list.Sort((DancePeople a, DancePeople b) => { return BusParkMission.ComparentDencePeople(a,b); });
		for (int i = 0; i < list.Count; i++) {
			list [i].WalkToTarget (info.GetAvailableGetOffPath(),false);
		}
		// Expects a non-empty list, since index 0 is read directly.
		list [nowindex].StartWalkToTarget ();
		Invoke ("NextPeople", getNextInterval());
	
	}
	void NextPeople(){
		nowindex++;
		if (nowindex < list.Count) {
			list [nowindex].StartWalkToTarget ();
			Invoke ("NextPeople", getNextInterval());
		}
	}
	public void Skip(){
		CancelInvoke ("NextPeople");
		for(int i = 0; i < list.Count; i++){
			// Passengers before nowindex have already started walking; every passenger has its
			// walk skipped.
			if (i < nowindex) {

			} else {
				list [i].StartWalkToTarget ();
			}
			list [i].SkipWalk ();
		}
	}
	public float getNextInterval(){
		
		float time = getInInterval;
		if (nowindex < list.Count && nowindex > 0) {
			
			if (list [nowindex].walkTime > list [nowindex - 1].walkTime) {
				// With getInInterval 2 and minGetInInterval 1, walkTimes 3 then 3.5 give a 1.5
				// second gap. A difference of 2 is clamped down to 1, so the gap never falls below
				// the minimum.
				time -= Mathf.Clamp(list[nowindex].walkTime - list[nowindex-1].walkTime,0,time - minGetInInterval);
			}
		}
		return time;
	}
	void Update () {
		if (!detect) {
			return;
		}
		for (int i = 0; i < list.Count; i++) {
			// Any inactive or still-walking passenger postpones completion. An empty list
			// completes at once.
			if (!list[i].gameObject.activeSelf || list[i].walkToTarget) {
				return;
			}
		}
		transform.gameObject.SetActive (false);
		enabled = false;
		UITween.HideTween ("OpenBusDoor");
		DOVirtual.DelayedCall (1f, delegate {
			NotificationCenter.DefaultCenter.PostNotification(this,"MissionComplete");
		});
	}
}
