// Stand-in for the Curvy spline add-on: a spline is only its control points, the child objects that
// hold a CurvySplineSegment, in child order; no curve is computed.
using System.Collections.Generic;
using UnityEngine;

public class CurvySpline : MonoBehaviour {
	public bool AutoRefresh = true;
	public bool AutoRefreshLength = true;
	public bool AutoRefreshOrientation = true;

	// Every caller refreshes a spline before reading its points, so they are read there only.
	List<CurvySplineSegment> controlPoints = new List<CurvySplineSegment> ();

	public List<CurvySplineSegment> ControlPoints {
		get { return controlPoints; }
	}

	public int ControlPointCount {
		get { return controlPoints.Count; }
	}

	public CurvySplineSegment FirstVisibleControlPoint {
		get { return controlPoints[0]; }
	}

	public CurvySplineSegment LastVisibleControlPoint {
		get { return controlPoints[controlPoints.Count - 1]; }
	}

	public void RefreshImmediately () {
		controlPoints.Clear ();
		for (int i = 0; i < transform.childCount; i++) {
			CurvySplineSegment point = transform.GetChild (i).GetComponent<CurvySplineSegment> ();
			if (point != null) {
				controlPoints.Add (point);
			}
		}
	}

	public void RefreshImmediately (bool refreshLength, bool refreshOrientation, bool skipIfInitialized) {
		RefreshImmediately ();
	}
}

public class CurvySplineSegment : MonoBehaviour {
	public Transform Transform {
		get { return transform; }
	}
}
