/*
 * Aligns the start or end control point of each spline with a marker transform. It also moves a
 * list of swat transforms to alternate markers, or gathers them under this object before hiding
 * it. GetTargetPositions must run before FillTargetPosition. The fill pairs spline i with marker
 * i, so there must be at least as many markers as splines.
 */
using UnityEngine;
using System.Collections.Generic;

public class StandInLine : MonoBehaviour {
	public Transform targetPositionParent;
	public List<Transform> standInLineTargetPosition;
	public StartPointStockHeap startPointStockHeap;
	public List<CurvySpline> positionCurvySpline = new List<CurvySpline>();

	public List<Transform> swatList = new List<Transform>();
	public List<Transform> inverseDirectionSwatTargetPosition = new List<Transform>();

	//Default is Last
	//False is First
	public bool standLastPoint = true;


	void Start () {
	
	}
	

	void Update () {
	
	}

	[ContextMenu ("GetTargetPositions")]
	public void GetTargetPositions ()
	{
		standInLineTargetPosition.Clear ();
		for (int i = 0; i < targetPositionParent.childCount; i++) {
			standInLineTargetPosition.Add (targetPositionParent.GetChild (i));
		}
	}

	[ContextMenu ("FillTargetPosition")]
	public void FillTargetPosition ()
	{
		// When a StartPointStockHeap is linked, its splines replace the current list. Otherwise
		// the list set in the Inspector is used.
		if (startPointStockHeap !=null) {
			positionCurvySpline.Clear ();
			positionCurvySpline.AddRange ( startPointStockHeap.startPositionCurvySpline );
		}

		for (int i = 0; i < positionCurvySpline.Count; i++) {
			// Each spline is refreshed before its visible control points are read below.
			positionCurvySpline [i].RefreshImmediately (true, true, false);
		}

		if (standLastPoint) {
			for (int i = 0; i < positionCurvySpline.Count; i++) {
				positionCurvySpline [i].LastVisibleControlPoint.Transform.position = standInLineTargetPosition [i].position;
				positionCurvySpline [i].LastVisibleControlPoint.Transform.rotation = standInLineTargetPosition [i].rotation;
			}
		} else {
			for (int i = 0; i < positionCurvySpline.Count; i++) {
				positionCurvySpline[i].FirstVisibleControlPoint.Transform.position = standInLineTargetPosition[i].position;
				positionCurvySpline[i].FirstVisibleControlPoint.Transform.rotation = standInLineTargetPosition[i].rotation;
			}
		}
	}



	public void FillSwatInverstDirectionPosition ()
	{
		// Pairs swat i with marker i. inverseDirectionSwatTargetPosition needs at least as many
		// entries as swatList.
		for (int i = 0; i < swatList.Count; i++) {
			swatList[i].transform.position = inverseDirectionSwatTargetPosition[i].position;
			swatList[i].transform.rotation = inverseDirectionSwatTargetPosition[i].rotation;
		}
	}
	

	public void HideSwat ()
	{
		Debug.Log ("HideSwat" + GetFullPathName (transform));
		for (int i = 0; i < swatList.Count; i++) {
			// Reparents the swats under this object so that deactivating it below hides them too.
			if (swatList [i].transform.parent != transform) {
				swatList [i].transform.parent = transform;
			}
		}
		gameObject.SetActive (false);
		enabled = false;
	
	}

	public string GetFullPathName (Transform targetTransform)
	{
		string name = string.Empty;
		if (targetTransform.parent != null) {
			// Builds the path recursively from the top of the hierarchy. For example, Root > Line
			// > Self gives "Root/Line/Self".
			name += GetFullPathName (targetTransform.parent) + "/" + targetTransform.name;
		} else {
			name += targetTransform.name;
		}
		return name;
	}
}
