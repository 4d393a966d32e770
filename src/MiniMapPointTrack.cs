/*
 * Moves this UI element onto the minimap icon of a chosen MiniMapPoint. It does this once at
 * Start, or every frame when alwayTrack is set. The point is found the first time by its type and
 * an optional name keyword.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapPointTrack : MonoBehaviour
{
	public string keyWord;
	public MiniMapPoint.MiniPointType targetMapType;
	public bool alwayTrack;
	public MiniMap sceneMiniMap;
	public MiniMapPoint targetMiniMapPoint;
	public RectTransform currentTransform;
	public Vector3 targetPosition;

	void Start ()
	{
		sceneMiniMap = GameObject.FindObjectOfType<MiniMap> ();
		TrackMapPoint ();
	}

	void Update ()
	{		
		if (alwayTrack) {
			TrackMapPoint ();
		}
	}

	public void TrackMapPoint ()
	{
		if (sceneMiniMap == null) {
			return;
		}


		if (targetMiniMapPoint == null) {
			// When several points match, the last match in the list wins, because each match
			// overwrites the one before.
			for (int i = 0; i < sceneMiniMap.points.Count; i++) {
				if (sceneMiniMap.points [i].type == targetMapType) {
					if (string.IsNullOrEmpty (keyWord) || sceneMiniMap.points [i].gameObject.name.Contains (keyWord)) {
						targetMiniMapPoint = sceneMiniMap.points [i];
					}
				}
			}
		}

		if (targetMiniMapPoint != null) {
			targetPosition = targetMiniMapPoint.inMiniMapUI.rectTransform.position;
			// This element keeps its own z, so only x and y follow the icon.
			targetPosition.z = currentTransform.position.z;
			currentTransform.position = targetPosition;
		}
	}
}
