using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The minimap: each point's icon, a child of the map, sits at the point's x and z times scale.
/// </summary>
public class MiniMap : MonoBehaviour {
	public List<MiniMapPoint> points = new List<MiniMapPoint> ();
	public float scale = 1f;

	// Gathered before any Start, so the trackers find the points and their icons placed.
	void Awake () {
		points.AddRange (Resources.FindObjectsOfTypeAll<MiniMapPoint> ());
		Update ();
	}

	void Update () {
		for (int i = 0; i < points.Count; i++) {
			Vector3 pos = points [i].transform.position;
			points [i].inMiniMapUI.transform.localPosition = new Vector3 (pos.x, pos.z, 0) * scale;
		}
	}
}
