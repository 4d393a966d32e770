/*
 * Drives a wheel-collider car from flags set by the input methods. Each Update applies motor
 * torque to the driven wheels and brake torque to all wheels, eases the steering toward its
 * target, caps the speed and turns the wheel meshes. The input methods only set state, so their
 * effect appears at the next Update.
 */
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    public float brakeTorque;
    public float normalBrakeTorque;
    public float motorTorque;
    public float maxSteeringAngle;

    public WheelCollider[] steeringWheels;
    public WheelCollider[] capstanWheels;
    public WheelCollider[] allWheels;

    // The model wheel of car.
    public GameObject[] wheelObjects;

    public float steeringAngleSpeed = 30.0f;

    public float currentAngle;
    public float targetAngle;

    public int acceleratorDir;
    public bool isAcceleratorDown;
    public bool isBrakeDown;
    public float maxSpeed = 60;

    public Vector3 initPosition;
    public Quaternion initRotation;
    public Vector3 initScale;


    // Use this for initialization
    void Start ()
    {

        initPosition = transform.position;
        initRotation = transform.rotation;
        initScale = transform.localScale;

        for (int i = 0; i < allWheels.Length; i++) {
            allWheels [i].gameObject.AddComponent<WheelColliderInfo> ();
        }

		
		


    }

	// Update is called once per frame
	void Update ()
	{
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0, 0f, 0);
		if (isAcceleratorDown) {

			for (int i = 0; i < capstanWheels.Length; i++) {
				// acceleratorDir sets the sign. For example, motorTorque 200 with dir -1 gives
				// -200.
				capstanWheels [i].motorTorque = motorTorque * acceleratorDir;

			}
		} else {
			for (int i = 0; i < capstanWheels.Length; i++) {
				capstanWheels [i].motorTorque = 0;
			}
		}

		if (isBrakeDown) {

			for (int i = 0; i < allWheels.Length; i++) {

				allWheels [i].brakeTorque = brakeTorque;

			}

		} else {

			for (int i = 0; i < allWheels.Length; i++) {
				
				// Releasing the brake sets normalBrakeTorque rather than zero.
				allWheels [i].brakeTorque = normalBrakeTorque;
				
			}

		}



		// The steering angle changes by steeringAngleSpeed degrees per second. At 30 and 60 fps,
		// that is 0.5 degrees per frame toward targetAngle.
		currentAngle = Mathf.MoveTowards (currentAngle, targetAngle, steeringAngleSpeed * Time.deltaTime);


		for (int i = 0; i < steeringWheels.Length; i++) {

			steeringWheels [i].steerAngle = currentAngle;

		}


		// Rescales the velocity to a length of maxSpeed and keeps its direction.
		if (GetComponent<Rigidbody>().velocity.magnitude > maxSpeed) {
			
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * maxSpeed;

		}


		Vector3 tempVector3 = Vector3.zero;


			
		// Each mesh pairs with the wheel collider at the same index, and the loop stops at the
		// shorter array. The mesh's y rotation takes the steer angle, and the rpm value is added
		// as degrees about local x on every frame.
		for (int i = 0; i < allWheels.Length && i < wheelObjects.Length; i++) { 

			tempVector3 = wheelObjects [i].transform.localRotation.eulerAngles;
			tempVector3.y = allWheels [i].steerAngle;

			wheelObjects [i].transform.localRotation = Quaternion.Euler (tempVector3);
			wheelObjects [i].transform.Rotate (Vector3.right * allWheels [i].rpm);
		
		}



    }

    public void OnAcceleratorDown (int dir = 1)
    {

        acceleratorDir = dir;
        isAcceleratorDown = true;

    }

    public void OnAcceleratorUp ()
    {

        isAcceleratorDown = false;
        acceleratorDir = 0;
    }

    public void OnBrakeDown ()
    {

        isBrakeDown = true;
    }

    public void OnBrakeUp ()
    {

        isBrakeDown = false;
    }

    public void SteeringAngle (float value)
    {
        // value is a fraction of maxSteeringAngle. For example, 0.5 with 30 gives a target of 15
        // degrees.
        targetAngle = value * maxSteeringAngle;

    }

    public void ResetVehicle ()
    {

        // Reloads the current scene by its name.
        Application.LoadLevel (Application.loadedLevelName);

    }

	

}
