/*
 * Tests components on and around vehicles. These include an arrow and a trigger zone that guide
 * the player, back lights and an air collider keyed to whether the bus is driven, a traffic car
 * following road points, and VehicleControl's wheel forces. Each test builds a bare vehicle with
 * Make and drives it through fields, cross-platform input, SendMessage or notifications. It
 * asserts after fixed frames of play.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class VehicleTests : SceneTest {
	[Fact]
	public void ArrowPointsAtTargetFromTheBusAndHidesNearItOrWithoutDriver () {
		RCCCarControllerV2 bus = Make<RCCCarControllerV2> ("bus");
		Arrow arrow = Make<Arrow> ("arrow", bus.transform);
		arrow.target = Make<Transform> ("target");
		arrow.target.position = new Vector3 (30, 0, 0);
		arrow.followtarget = bus.transform;
		arrow.userCar = bus;
		arrow.offset = new Vector3 (0, 2, 1);
		Play (0.02f);
		// On its first frame the arrow leaves the bus's hierarchy. It is placed at followtarget
		// plus offset.
		Assert.Null (arrow.transform.parent);
		// The target lies along +x from the bus, which gives a yaw of 90.
		Assert.Equal (90, arrow.transform.eulerAngles.y, 1);
		Near (new Vector3 (0, 2, 1), arrow.transform.position);
		Near (Vector3.one, arrow.transform.localScale);

		// With the target at (5, 20, 0), the arrow shrinks to zero scale.
		arrow.target.position = new Vector3 (5, 20, 0);
		Play (0.02f);
		Near (Vector3.zero, arrow.transform.localScale);
		arrow.target.position = new Vector3 (30, 0, 0);
		// Without a driver the arrow is hidden too, unless the bus is controlled by another.
		bus.canControl = false;
		Play (0.02f);
		Near (Vector3.zero, arrow.transform.localScale);
		bus.controlByOther = true;
		Play (0.02f);
		Near (Vector3.one, arrow.transform.localScale);
	}

	[Fact]
	public void ArrowZoneShowsTheArrowAndOnLeavingOnceTheLevelTipOnScaledTime () {
		Make<CarParkGameRule> ("rule");
		UITween tip = Make<UITween> ("tip");
		tip.tweenName = "LevelTip2_2";
		tip.gameObject.SetActive (false);
		ArrowTriger zone = Make<ArrowTriger> ("zone");
		zone.arrow = Make<Arrow> ("arrow").gameObject;
		zone.arrow.SetActive (false);
		zone.exit = new GameObject ("exit");
		Collider player = Make<Collider> ("bus");
		player.tag = "Player";
		Play (0.02f);
		// A collider not tagged Player leaves the arrow hidden.
		zone.gameObject.SendMessage ("OnTriggerEnter", Make<Collider> ("car"));
		Assert.False (zone.arrow.activeSelf);
		zone.gameObject.SendMessage ("OnTriggerEnter", player);
		Assert.True (zone.arrow.activeSelf);
		// Leaving hides both the arrow and the exit marker and starts the level tip's delay.
		zone.gameObject.SendMessage ("OnTriggerExit", player);
		Assert.False (zone.arrow.activeSelf || zone.exit.activeSelf);
		// The delay runs on scaled time. At timeScale 0 the tip is still hidden after 3 s, and at
		// normal speed it shows within 2.1 s.
		Time.timeScale = 0;
		Play (3);
		Assert.False (tip.gameObject.activeSelf);
		Time.timeScale = 1;
		Play (2.1f);
		Assert.True (tip.gameObject.activeSelf);
		tip.gameObject.SetActive (false);
		// A second exit does not show the tip again.
		zone.gameObject.SendMessage ("OnTriggerExit", player);
		Play (2.1f);
		Assert.False (tip.gameObject.activeSelf);
		// ChangeTargetToExit points the arrow at the exit and shows the exit marker.
		zone.ChangeTargetToExit ();
		Assert.Same (zone.exit.transform, zone.arrow.GetComponent<Arrow> ().target);
		Assert.True (zone.exit.activeSelf);
	}

	[Fact]
	public void BackLightsFadeInOnJumpOrWhileMovingAndSteeringToTheirSide () {
		RCCCarControllerV2 car = Make<RCCCarControllerV2> ("car");
		SpriteRenderer right = Make<BackLight> ("right", car.transform).gameObject.AddComponent<SpriteRenderer> ();
		right.GetComponent<BackLight> ().isRight = true;
		SpriteRenderer left = Make<BackLight> ("left", car.transform).gameObject.AddComponent<SpriteRenderer> ();
		Play (0.02f);
		// Full throttle with steering to the right lights only the right lamp. The left lamp stays
		// at zero alpha.
		CrossPlatformInputManager.SetAxis ("Vertical", 1);
		CrossPlatformInputManager.SetAxis ("Horizontal", 1);
		Play (1);
		Assert.True (right.color.a > 0.9f);
		Assert.Equal (0, left.color.a);
		CrossPlatformInputManager.SetAxis ("Vertical", 0);
		// Jump with no throttle brings the left lamp up as well.
		CrossPlatformInputManager.SetButtonDown ("Jump");
		Play (1);
		Assert.True (left.color.a > 0.9f);
		// Losing control fades both lamps out within a second, even though Jump is still held. The
		// input is cleared before the check.
		car.canControl = false;
		Play (1);
		CrossPlatformInputManager.SetButtonUp ("Jump");
		CrossPlatformInputManager.SetAxis ("Horizontal", 0);
		Assert.True (left.color.a < 0.01f && right.color.a < 0.01f);
	}

	[Fact]
	public void AirColliderShowsAndFollowsTheBusOnlyWhileNobodyDrives () {
		RCCCarControllerV2 car = Make<RCCCarControllerV2> ("car");
		VehicleAirCollider air = Make<VehicleAirCollider> ("air", car.transform);
		air.carTarget = car;
		air.airCollideRoot = Make<Transform> ("collider", air.transform);
		Play (0.02f);
		// The air collider detaches from the car and starts hidden while the car is driven.
		Assert.Null (air.transform.parent);
		Assert.False (air.airCollideRoot.gameObject.activeSelf);
		car.canControl = false;
		car.transform.position = new Vector3 (5, 0, 0);
		// With nobody driving, the notification shows the collider and moves it to the car. It
		// then follows the car each frame.
		NotificationCenter.DefaultCenter.PostNotification (car, "FreshAirCollider");
		Assert.True (air.airCollideRoot.gameObject.activeSelf);
		Near (new Vector3 (5, 0, 0), air.transform.position);
		car.transform.position = new Vector3 (9, 0, 0);
		Play (0.02f);
		Near (new Vector3 (9, 0, 0), air.transform.position);
		car.canControl = true;
		// With control back, the same notification hides the collider and zeroes its scale.
		NotificationCenter.DefaultCenter.PostNotification (car, "FreshAirCollider");
		Assert.False (air.airCollideRoot.gameObject.activeSelf);
		Near (Vector3.zero, air.airCollideRoot.localScale);
	}

	[Fact]
	public void TrafficCarTurnsTowardAndDrivesAlongTheRoadPoints () {
		AICar car = Make<AICar> ("car");
		car.gameObject.AddComponent<Rigidbody> ().mass = 2000;
		RoadPoint first = Make<RoadPoint> ("first");
		first.transform.position = new Vector3 (0, 0, 20);
		first.next = Make<RoadPoint> ("second");
		first.next.transform.position = new Vector3 (20, 0, 20);
		car.point = first;
		// The car drives to (0, 0, 20) and then to (20, 0, 20). Within 10 s point becomes null
		// after the last one, and the car ends near it, facing roughly +x.
		Assert.True (PlayUntil (() => car.point == null, 10));
		Assert.True (Vector3.Distance (car.transform.position, new Vector3 (20, 0, 20)) < 3);
		Assert.InRange (car.transform.eulerAngles.y, 60, 120);
	}

	[Fact]
	public void VehicleControlDrivesBrakesSteersCapsSpeedTurnsWheelModelsAndResets () {
		VehicleControl car = Make<VehicleControl> ("car");
		Rigidbody body = car.gameObject.AddComponent<Rigidbody> ();
		WheelCollider front = Make<WheelCollider> ("front", car.transform);
		WheelCollider rear = Make<WheelCollider> ("rear", car.transform);
		car.steeringWheels = new[] { front };
		car.capstanWheels = new[] { rear };
		car.allWheels = new[] { front, rear };
		car.wheelObjects = new[] { new GameObject ("frontModel"), new GameObject ("rearModel") };
		car.motorTorque = 100;
		car.brakeTorque = 50;
		car.normalBrakeTorque = 5;
		car.maxSteeringAngle = 30;
		car.maxSpeed = 20;
		// The first frame gives the wheels a WheelColliderInfo.
		Play (0.02f);
		Assert.NotNull (rear.GetComponent<WheelColliderInfo> ());
		// Accelerator −1 times motorTorque 100 gives −100 on the rear wheel. The brake puts 50 on
		// the front wheel.
		car.OnAcceleratorDown (-1);
		car.OnBrakeDown ();
		// Half steering aims at 0.5 × 30 = 15°. The angle moves only 0.6° in the first 0.02 s
		// frame and reaches 15° after another second.
		car.SteeringAngle (0.5f);
		rear.rpm = 30;
		// A speed of 50 is cut to maxSpeed 20 within one frame.
		body.velocity = new Vector3 (0, 0, 50);
		Play (0.02f);
		Assert.Equal (-100, rear.motorTorque);
		Assert.Equal (50, front.brakeTorque);
		Assert.Equal (0.6f, front.steerAngle, 3);
		// The front model's yaw matches steerAngle. The rear model's x angle reads 30 once rpm 30
		// is set on its collider.
		Assert.Equal (0.6f, car.wheelObjects[0].transform.localRotation.eulerAngles.y, 2);
		Assert.Equal (30, car.wheelObjects[1].transform.localRotation.eulerAngles.x, 2);
		Assert.Equal (20, body.velocity.magnitude, 3);
		Play (1);
		Assert.Equal (15, front.steerAngle, 3);
		// Releasing both pedals clears the motor torque and leaves normalBrakeTorque 5 on the
		// wheels.
		car.OnAcceleratorUp ();
		car.OnBrakeUp ();
		Play (0.02f);
		Assert.Equal (0, rear.motorTorque);
		Assert.Equal (5, rear.brakeTorque);
		// Reset destroys the car and reloads the current level, Test.
		car.ResetVehicle ();
		Assert.True (car == null);
		Assert.Equal ("Test", Application.loadedLevelName);
	}
}
