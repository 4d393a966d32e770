using UnityEngine;

/// <summary>
/// Marks a wheel collider of the vehicle.
/// </summary>
public class WheelColliderInfo : MonoBehaviour {
}
