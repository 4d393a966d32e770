/*
 * Each frame, copies a target's position and rotation onto chosen transforms, in world or local
 * space. Per-axis multipliers in trackPositionFlag and trackRotationFlag can zero out, flip or
 * scale each axis. Position and rotation are handled separately, and each one is skipped while
 * either of its transforms is unassigned. Reset points both driven transforms at this object.
 */
using UnityEngine;

public class TransformTrack : MonoBehaviour
{
	/// <summary>
	/// Scratch value reused for both the position and the Euler angles within one Update.
	/// </summary>
	public Vector3 tempValue;
	public Transform targetTrackPositionTransform;
	public Transform currentPositionTransform;
	public Vector3 targetPositionValue;
	public bool trackPositionUseLocalSpace;
	public Transform targetTrackRotationTransform;
	public Transform currentRotationTransform;
	public Vector3 targetRotaitionValue;
	public bool trackRotationUseLocalSpace;

	public Vector3 trackPositionFlag = Vector3.one;
	public Vector3 trackRotationFlag= Vector3.one;




	public void Reset ()
	{
		currentPositionTransform = transform;
		currentRotationTransform = transform;
	}
	
	public void Update ()
	{
		if (currentPositionTransform != null && targetTrackPositionTransform != null) {
			if (trackPositionUseLocalSpace) {
				tempValue = targetTrackPositionTransform.localPosition;
				// For example, a target at (2, 5, -3) with flag (1, 0, -1) gives (2, 0, 3).
				targetPositionValue.x = tempValue.x * trackPositionFlag.x;
				targetPositionValue.y = tempValue.y * trackPositionFlag.y;
				targetPositionValue.z = tempValue.z * trackPositionFlag.z;

				currentPositionTransform.localPosition = targetPositionValue;
			} else {
				tempValue = targetTrackPositionTransform.position;
				targetPositionValue.x = tempValue.x * trackPositionFlag.x;
				targetPositionValue.y = tempValue.y * trackPositionFlag.y;
				targetPositionValue.z = tempValue.z * trackPositionFlag.z;

				currentPositionTransform.position = targetPositionValue;
			}

		}

		if (currentRotationTransform != null && targetTrackRotationTransform != null) {
			if (trackRotationUseLocalSpace) {
				// Euler angles are read in the range 0 to 360. A flag of -1 on 270 therefore gives
				// -270, which is the same rotation as 90. The rotation is rebuilt from the scaled
				// angles.
				tempValue = targetTrackRotationTransform.localRotation.eulerAngles;
				targetRotaitionValue.x = tempValue.x * trackRotationFlag.x;
				targetRotaitionValue.y = tempValue.y * trackRotationFlag.y;
				targetRotaitionValue.z = tempValue.z * trackRotationFlag.z;

				currentRotationTransform.localRotation = Quaternion.Euler (targetRotaitionValue);
			} else {
				tempValue = targetTrackRotationTransform.rotation.eulerAngles;
				targetRotaitionValue.x = tempValue.x * trackRotationFlag.x;
				targetRotaitionValue.y = tempValue.y * trackRotationFlag.y;
				targetRotaitionValue.z = tempValue.z * trackRotationFlag.z;

				currentRotationTransform.rotation = Quaternion.Euler (targetRotaitionValue);
			}
		}

	}
}
