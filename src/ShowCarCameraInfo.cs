/*
 * Whenever enabled, tweens the main camera over half a second to a stored position and Euler
 * rotation; two context-menu commands copy the camera's current pose into those fields or snap the
 * camera to it.
 */
using UnityEngine;
using DG.Tweening;

public class ShowCarCameraInfo : MonoBehaviour
{
    public Vector3 targetPosition;
    public Vector3 targetRotation;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        Camera.main.transform.DOMove(targetPosition, 0.5f);
        // Both tweens start together with equal duration, so movement and rotation finish
        // together.
        Camera.main.transform.DORotate(targetRotation, 0.5f);
    }

    [ContextMenu("ReadTarget")]
    void ReadTargetCamera()
    {
        targetPosition = Camera.main.transform.position;
        targetRotation = Camera.main.transform.rotation.eulerAngles;
    }

    [ContextMenu("SetTarget")]
    void SetTargetCamera()
    {
        Camera.main.transform.position = targetPosition;
        Camera.main.transform.rotation = Quaternion.Euler(targetRotation);
    }
}
