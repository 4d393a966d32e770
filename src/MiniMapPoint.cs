using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A place shown on the minimap by its icon.
/// </summary>
public class MiniMapPoint : MonoBehaviour {
	public enum MiniPointType {
		Player,
		BusStop,
		FinalPoint
	}

	public MiniPointType type;
	public Image inMiniMapUI;
}
