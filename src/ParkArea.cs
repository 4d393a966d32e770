using UnityEngine;

/// <summary>
/// A parking spot: once the player has the bus standing inside the area (size, centred here) and
/// facing this transform's forward within maxAngle, sends ParkOK with the bus to this object, once.
/// </summary>
public class ParkArea : MonoBehaviour {
	public Vector3 size = new Vector3 (4f, 4f, 14f);
	public float maxAngle = 15f;
	public RCCCarControllerV2 bus;

	void Start () {
		bus = CarParkGameRule.instanse.userCar;
	}

	void Update () {
		// Measured along this object's axes, its scale left out.
		Vector3 local = Quaternion.Inverse (transform.rotation) * (bus.transform.position - transform.position);
		if (bus.canControl && Mathf.Abs (local.x) <= size.x / 2 && Mathf.Abs (local.y) <= size.y / 2 && Mathf.Abs (local.z) <= size.z / 2
			&& Vector3.Angle (bus.transform.forward, transform.forward) <= maxAngle) {
			enabled = false;
			gameObject.SendMessage ("ParkOK", bus.gameObject);
		}
	}
}
