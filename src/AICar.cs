/*
 * Drives the object along a linked chain of RoadPoint waypoints, yawing toward the current one and
 * switching to point.next within 3 units, while each physics step holds it at a constant forward
 * speed.
 */
using UnityEngine;

public class AICar : MonoBehaviour {
    public RoadPoint point;
    private Vector3 oldRotation;
    private Vector3 saveangle;
    // Use this for initialization
    void Start () {
    }

// Update is called once per frame
void Update () {
       if (point == null)
           return;
        // LookAt only measures the heading to the target; the old rotation is put back so
        // RotateTowards can cap the turn at 100 degrees per second.
        oldRotation = transform.eulerAngles;
        transform.LookAt(point.transform);
        saveangle = transform.eulerAngles;
        transform.eulerAngles = oldRotation;
        saveangle.x = 0;
        saveangle.z = 0;
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(saveangle), 100 * Time.deltaTime);
        if (Vector3.Distance(transform.position, point.transform.position) < 3)
           point = point.next;
    }

void FixedUpdate()
    {
         // Velocity is overwritten every physics step, so forward speed stays at 10 even after
         // point becomes null and steering stops.
         this.GetComponent<Rigidbody>().velocity = transform.forward * 10;
         this.GetComponent<Rigidbody>().AddForce(-this.transform.up * 10000);

    }
  
}
