// Stand-in for the vehicle physics add-on's car controller: only the control flags the game sets and
// reads; no driving, the bus is placed where a player would have driven it.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {
	public bool canControl = true;
	public bool controlByOther;
}
