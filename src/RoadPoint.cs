using UnityEngine;

/// <summary>
/// One point of a traffic road; AICar drives on to the next.
/// </summary>
public class RoadPoint : MonoBehaviour {
	public RoadPoint next;
}
