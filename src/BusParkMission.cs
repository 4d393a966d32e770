/*
 * Runs one bus-park stop: it spawns criminals on start splines, lines them up, and boards them
 * onto the bus one at a time. CreateCriminal prepares the characters. ParkOK links the BusRoadInfo
 * and starts the swat get-off, and that get-off's finish calls StartStandInLineGetReady; after a
 * whistle and one second, StartStandInLine walks each character along its spline. StartGetInCar
 * then sends the characters, in reverse order, along the bus path with staggered starts from
 * NextPeople. Update waits until every active character has shrunk before handing back to
 * BusRoadInfo for the swat get-in, and Skip fast-forwards either walking phase.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

using ExtensityMethodLibrary;

public class BusParkMission : MonoBehaviour
{
	public StandInLine targetGetInStand;
	public BusRoadInfo info;
	/// <summary>
	/// Index of the latest character started in the boarding sequence.
	/// </summary>
	public int nowindex;

	/// <summary>
	/// Enables the shrink check in Update once boarding has started.
	/// </summary>
	public bool detect;

	/// <summary>
	/// Spawned characters; index i matches start spline i until StartGetInCar reverses the list.
	/// </summary>
	public List<DancePeople> list=new List<DancePeople>();
	public List<DancePeople> criminalPrefabs = new List<DancePeople>();

	public List<DancePeople> usedCriminalPrefabs;

	public CriminalLoader criminalLoader;

	public int targetCriminalCount;

	public int currentGetInCount;

	public StartPointStockHeap missionStockHeap;

	public ParkArea currentParkArea;

	/// <summary>
	/// True during the line-up walk, from StartStandInLine until boarding starts.
	/// </summary>
	public bool inGetInState;

	public bool skipSwatGetOffState;

	public bool inSkipState;

	public float getInInterval=2f;
	public float minGetInInterval=0.5f;

	void Start()
	{
		skipSwatGetOffState = true;
		currentParkArea = gameObject.GetComponent<ParkArea> ();

	}

	public void CreateCriminal(int targetCount)
	{
		
		// Example: with 8 start splines and targetCount 5, three randomly chosen splines are
		// destroyed and removed, leaving 5 spawn points.
		targetCriminalCount = Mathf.Clamp (targetCount, 0, missionStockHeap.startPositionCurvySpline.Count);

		int removeCount = missionStockHeap.startPositionCurvySpline.Count-targetCriminalCount;

		for (int i = 0; i < removeCount; i++) {
			int removeIndex = Random.Range (0, missionStockHeap.startPositionCurvySpline.Count);
			Destroy (missionStockHeap.startPositionCurvySpline [removeIndex].gameObject);
			missionStockHeap.startPositionCurvySpline.RemoveAt (removeIndex);
		}

		for (int i = 0; i < missionStockHeap.startPositionCurvySpline.Count; i++) {

			missionStockHeap.startPositionCurvySpline [i].RefreshImmediately (true, true, false);
		}

		for (int i = 0; i < missionStockHeap.startPositionCurvySpline.Count; i++) {

			// The pool is refilled from the loader only when it is empty.
			if (criminalPrefabs.Count < 1) {
				criminalPrefabs.AddRange (criminalLoader.criminalPrefabs);
			}
			// The remainder keeps the index inside 0..Count-1; for example, 3 prefabs give a roll
			// in 0..299 that reduces to 0, 1 or 2.
			DancePeople cri = criminalPrefabs [(Random.Range (0, criminalPrefabs.Count * 100)) % criminalPrefabs.Count];

			DancePeople startCri = GameObject.Instantiate<DancePeople> (cri);
			startCri.inGetOnState = false;
			startCri.RandomPlayWork ();

			// The first control point is turned to face the heap centre, and the character is
			// placed there with only its yaw copied, so it stands upright.
			missionStockHeap.startPositionCurvySpline [i].FirstVisibleControlPoint.Transform.forward = (missionStockHeap.transform.position - missionStockHeap.startPositionCurvySpline [i].FirstVisibleControlPoint.Transform.position).normalized;
			startCri.transform.position = missionStockHeap.startPositionCurvySpline [i].FirstVisibleControlPoint.Transform.position;
			startCri.transform.rotation = Quaternion.Euler(0,missionStockHeap.startPositionCurvySpline [i].FirstVisibleControlPoint.Transform.rotation.eulerAngles.y,0);
			list.Add (startCri);
		}

		// Null entries are dropped before the stand recomputes its target positions.
		ExtensityMethod.ClearNullItem<CurvySpline> (ref missionStockHeap.targetGetInStand.positionCurvySpline);
		missionStockHeap.targetGetInStand.FillTargetPosition ();


	}

	void ParkOK (GameObject obj)
	{
		// Player control stops while people move; the mission is hidden by zero scale and
		// registered on the bus so the bus can call back when the swats are out.
		CarParkGameRule.instanse.userCar.canControl = false;
		info = obj.GetComponent<BusRoadInfo> ();
		targetGetInStand.transform.parent = this.transform.parent;
		this.transform.localScale = Vector3.zero;
		info.currentParkingMission = this;

		info.SwatGetOffCarGetReady ();


	}
	public void StartStandInLineGetReady()
	{
		missionStockHeap.policeman.PlayWhistle ();
		this.Invoke ("StartStandInLine", 1f);

	}
	void StartStandInLine()
	{
		// Each character walks its own start spline, minus the point it stands on.
		inGetInState = true;
		for (int i = 0; i < list.Count; i++) {
			list[i].WalkToTarget (GetGetInPath(i,true),true,true,true);
		}

		NotificationCenter.DefaultCenter.PostNotification(this,"StartStandInLine");
	}


	public void StartGetInCar()
	{
		detect = true;
		CarParkGameRule.instanse.ShowSkipButton ();
		nowindex = 0;
		// Reversing puts the last character in line first, and paths are built after the reverse
		// so each index gets the path for its new position.
		list.Reverse ();

		for (int i = 0; i < list.Count; i++) {
			list[i].WalkToTarget (GetGetInPath(i,false),false,true,false);
		}
		if (inGetInState) {
			// Coming straight from the line-up, the first walker waits 0.5 seconds; the NextPeople
			// timer starts at once with the full interval, because nowindex is 0.
			DOVirtual.DelayedCall (0.5f, () => {
				list [nowindex].StartWalkToTarget ();
			});
		} else {
			list [nowindex].StartWalkToTarget ();
		}
		this.Invoke ("NextPeople", getNextInterval ());

		inGetInState = false;
	}
	public void SetToStartGetInCarReadyState()
	{
		// The bus's stand replaces the heap's stand only when the two face more than 90 degrees
		// apart.
		if (Vector3.Angle (targetGetInStand.transform.forward, missionStockHeap.targetGetInStand.transform.forward) > 90) {
			missionStockHeap.targetGetInStand.transform.position = targetGetInStand.transform.position;
			missionStockHeap.targetGetInStand.transform.rotation = targetGetInStand.transform.rotation;

			missionStockHeap.targetGetInStand.FillTargetPosition ();
			missionStockHeap.targetGetInStand.FillSwatInverstDirectionPosition ();
		}
		Skip ();
	}

	public Transform[] GetGetInPath(int index,bool inLine)
	{
		List<Transform> targetPath = new List<Transform> ();
		if (inLine) {
			for (int i = 0; i < missionStockHeap.startPositionCurvySpline [index].ControlPointCount; i++) {
				if (i == 0)
					continue;
				targetPath.Add (missionStockHeap.startPositionCurvySpline [index].ControlPoints [i].Transform);
			}
		} else {
			// Position is taken relative to the last bus point. Characters at or in front of it
			// (local z >= 0) first take the leading getInInversePointCount points, and everyone
			// then takes the rest. Example: with 6 points and a count of 2, those in front get
			// points 0 to 5 and those behind get points 2 to 5.
			Vector3 localPos = info.list [info.list.Length - 1].InverseTransformPoint (list [index].transform.position);
			if (localPos.z >= 0) {
				for (int i = 0; i < info.list.Length; i++) {
					if (i >= info.getInInversePointCount)
						break;
					targetPath.Add (info.list [i]);
				}
			}

			for (int i = info.getInInversePointCount; i < info.list.Length; i++) {
				targetPath.Add (info.list [i]);
			}

		}

		return targetPath.ToArray ();
	}
	/// <summary>
	/// Orders characters by ascending sibling index, in the form List.Sort accepts as a Comparison.
	/// </summary>
	public static int ComparentDencePeople(DancePeople a, DancePeople b)
	{
		return a.transform.GetSiblingIndex () - b.transform.GetSiblingIndex ();

	}

	/// <summary>
	/// Starts the next walker and re-arms itself, until every character has been started.
	/// </summary>
	void NextPeople()
	{
		nowindex++;
		if (nowindex < list.Count) {
			list [nowindex].StartWalkToTarget ();
			this.Invoke ("NextPeople", getNextInterval ());
		}

	}

	public int CaculateCriminalInCarCound()
	{
		// The count is cached in currentGetInCount as well as returned.
		currentGetInCount = 0;
		for (int i = 0; i < list.Count; i++) {
			if (list [i].CurrentIsInSideOfTheBus ()) {
				currentGetInCount++;
			}
		}
		return currentGetInCount;
	}

	public void Skip(bool skipAll=false)
	{
		// Pending timers are cancelled first, so no new walker starts while skipping.
		CancelInvoke ("NextPeople");
		CancelInvoke ("StartStandInLine");

		// Skipping all during the line-up ends it and starts boarding at once, then 0.1 seconds
		// later skips the boarding walk as well.
		if (skipAll&&inGetInState) {

			nowindex = 0;
			DOTween.Kill ("StartStandInLine");
			inGetInState = false;
			SetToStartGetInCarReadyState ();
			StartGetInCar ();
			DOVirtual.DelayedCall (0.1f, () => {
				Skip (false);
			});
			inSkipState = skipAll;
		} else {
			for (int i = 0; i < list.Count; i++) {
				// Characters not yet started are started first, so SkipWalk can move every one of
				// them to its end.
				if (nowindex < i) {
					list [i].StartWalkToTarget ();
				}
				list [i].SkipWalk ();
			}

			// HideSwat and the skip flag apply only when the boarding phase is skipped, not the
			// line-up.
			if (!inGetInState) {
				missionStockHeap.targetGetInStand.HideSwat ();

				inSkipState = true;
			}
		}


	}
	public float getNextInterval()
	{
		// A walker with a longer walk than the previous one starts sooner, by the difference
		// clamped so the interval never drops below minGetInInterval. Example: interval 2, min 0.5
		// and walk times 3 then 4 give 1; a difference of 5 gives 0.5. The first walker and an
		// index past the end get the full interval.
		float result = getInInterval;
		if (nowindex < list.Count) {
			if (nowindex != 0) {
				if (list [nowindex].walkTime > list [nowindex-1].walkTime)
				{
					result -= Mathf.Clamp (list [nowindex].walkTime - list [nowindex - 1].walkTime, 0, result - minGetInInterval);
				}
			}
		} 
		return result;
	}

	void Update () {

		if (!detect)
			return;
		// Any active character still larger than twice the hide scale means boarding is not done
		// yet.
		for (int i = 0; i < list.Count; i++) {
			if (list [i].gameObject.activeSelf) {
				if (list [i].transform.localScale.x > DancePeople.hideScale.x*2) {
					return;
				}
			}
		}

		// Disabling stops the polling before the swats are sent back into the bus.
		gameObject.SetActive (false);
		this.enabled = false;
		info.SwatGetInCar ();

		if (inSkipState&&skipSwatGetOffState) {
			info.SkipSwatWalk (true);
		}
	}
}
