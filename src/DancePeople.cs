/*
 * Drives one crowd character: it plays animator states with a random speed and start offset so
 * copies fall out of step, and it walks the character along a list of waypoints. WalkToTarget
 * resets nowPoint, stores the route and flags, places the character and computes walkTime, then
 * may call StartWalkToTarget. While walkToTarget is set, Update steers toward
 * walkPoints[nowPoint], advances nowPoint on arrival and calls FinishWalkToTarget after the last
 * point. Finishing restores normalParent, may hide the character when boarding, tweens it onto the
 * last point's pose, plays the stand state and posts FreshCriminalCount.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class DancePeople : MonoBehaviour {
	public string[] danceArray;
	public Transform[] walkPoints;
	public int nowPoint;
	public bool walkToTarget;
	public bool walkToStandInLine;
	public bool inGetOnState;
	public float walkTime;
	public bool disableObjectWhenFinishGetOn = true;
	public GameObject moilObject;
	public Transform normalParent;

	Animator _danceAnimator;
	public Animator DanceAnimator {
		get {
			if (_danceAnimator == null) {
				_danceAnimator = GetComponent<Animator> ();
			}
			return _danceAnimator;
		}
	}

	void Start () {
		// Each instance gets a speed between 0.95 and 1.05, so characters started together drift
		// apart over time.
		DanceAnimator.speed = Random.Range (0.95f, 1.05f);
	}

	void PlayDance () {
		// Layer -1 lets the animator pick the layer, and the third argument is a normalized start
		// time of 0 to 0.9 into the clip.
		DanceAnimator.Play ("dance", -1, Random.Range (0f, 0.9f));
	}

	public void PlayAnimatorState (string targetName) {
		DanceAnimator.Play (targetName, -1, Random.Range (0f, 0.5f));
	}

	public void CrossFadeAnimatorState (string targetName, float fadeTime) {
		DanceAnimator.CrossFade (targetName, fadeTime);
	}

	[ContextMenu("RandomPlayWork")]
	public void  RandomPlayWork () {
		// Staggers PlayWork by up to one second, so a group given this call at once does not start
		// in unison.
		Invoke ("PlayWork", Random.Range (0f, 1f));
	}

	[ContextMenu("PlayWork")]
	public void PlayWork () {
		DanceAnimator.Play ("work", -1, Random.Range (0f, 0.9f));

		// moilObject is shown while working and hidden again by StartWalkToTarget.
		if (moilObject != null && !moilObject.activeSelf) {
			moilObject.SetActive (true);
		}
	}

	public void PlayWhistle () {
		// DOTween delays only the sound by 0.2 s, while the animation starts at once.
		DOVirtual.DelayedCall (0.2f, () => {
			MasterAudio.PlaySound ("whistle");
		});

		DanceAnimator.Play ("whistle", -1, Random.Range (0f, 1f));
	}

	[ContextMenu("PlayCrouchWalk")]
	public void PlayCrouchWalk () {
		DanceAnimator.Play ("CrouchWalk");
	}

	/// <summary>
	/// A near-zero scale keeps a boarded character active but invisible while it is parented to the
	/// final waypoint.
	/// </summary>
	public static Vector3 hideScale = Vector3.one * 0.001f;

	public float walkForwardSpeed = 1f;
	public float walkUpSpeed = 0.5f;

	/// <summary>
	/// Sums horizontal distances from the current position through each remaining waypoint, then
	/// divides by walkForwardSpeed; for example, legs of 3 and 4 units at speed 1 give 7 seconds.
	/// Height changes are ignored because y is zeroed.
	/// </summary>
	public float CaculateWalkTime () {
		float time = 0;
		Vector3 pos = Vector3.zero;
		for (int i = nowPoint; i < walkPoints.Length; i ++) {
			if (i == nowPoint) {
				pos = walkPoints[i].position - transform.position;
			} else {
				pos = walkPoints[i].position - walkPoints[i - 1].position;
			}

			pos.y = 0;

			time += pos.magnitude;
		}

		return time / walkForwardSpeed;
	}

	public void WalkToTarget (Transform[] points, bool startWalk, bool getOn = false, bool standInLine = false, bool disableObjectFinishGetOn = false) {
		nowPoint = 0;
		walkPoints = points;
		walkToStandInLine = standInLine;
		inGetOnState = getOn;
		disableObjectWhenFinishGetOn = disableObjectFinishGetOn;

		// The first leg's slope is measured from the position before the placement below.
		CaculateWalkUpSpeed (nowPoint);

		// normalParent is saved only for walks that are not to a line, so a line walk returns to
		// the parent saved earlier.
		if (!standInLine) {
			normalParent = transform.parent;
		}

		if (inGetOnState) {
			// A boarding character already behind the final point along its local z axis keeps its
			// position. Otherwise it moves to the first point's x and z and drops to whatever a
			// downward raycast hits.
			if (walkPoints[walkPoints.Length - 1].InverseTransformPoint (transform.position).z < 0) {

			} else {
				transform.position = new Vector3 (walkPoints[0].position.x, transform.position.y, walkPoints[0].position.z);
				RaycastHit hit;
				if (Physics.Raycast (transform.position, -transform.up, out hit)) {
					transform.position = hit.point;
				}
			}
		} else {
			// Non-boarding walks start exactly on the first point, so the first leg has zero
			// length and arrives at once.
			transform.position = walkPoints[0].position;
			transform.rotation = walkPoints[0].rotation;
		}
		walkTime = CaculateWalkTime ();

		if (startWalk) {
			StartWalkToTarget ();
		}
	}

	public void SkipWalk () {
		if (walkToTarget) {
			// Finishing with withoutTween true snaps the animation with Play instead of a
			// crossfade, and the pose tweens take only 0.1 s.
			FinishWalkToTarget (0.1f, true);
		}
	}

	public void StartWalkToTarget () {
		// The character is unparented so its world-space steering is not carried along by a moving
		// parent.
		transform.parent = null;
		if (moilObject != null && moilObject.activeSelf) {
			moilObject.SetActive (false);
		}

		walkToTarget = true;
		PlayWalk ();
		gameObject.SetActive (true);

		// Undoes the hideScale shrink from an earlier boarding. When disableObjectWhenFinishGetOn
		// is set, the object is deactivated at the finish instead, so its scale is never shrunk.
		if (!disableObjectWhenFinishGetOn) {
			transform.localScale = Vector3.one;
		}
	}

	[ContextMenu("PlayWalk")]
	public void PlayWalk () {
		// A CrouchWalk that is playing or being blended into is kept; otherwise the walk blends to
		// IdleWalk over 0.1 s.
		if (IsCurrentInCrouchWalk ()) {

		} else {
			DanceAnimator.CrossFade ("IdleWalk", 0.1f);
		}
	}

	/// <summary>
	/// Checks the current clips and the clips being transitioned to, both on layer 0, so a
	/// crossfade still in progress also counts.
	/// </summary>
	bool IsCurrentInCrouchWalk () {
		AnimatorClipInfo[] infos = DanceAnimator.GetCurrentAnimatorClipInfo (0);
		if (InCrouchWalk (infos)) {
			return true;
		}
		infos = DanceAnimator.GetNextAnimatorClipInfo (0);
		if (InCrouchWalk (infos)) {
			return true;
		}
		return false;
	}

	bool InCrouchWalk (AnimatorClipInfo[] targetClipInfo) {
		for (int i = 0; i < targetClipInfo.Length; i ++) {
			if (targetClipInfo[i].clip.name.Contains ("CrouchWalk")) {
				return true;
			}
		}
		return false;
	}

	void FinishWalkToTarget (float crossFadeTime, bool withoutTween) {
		walkToTarget = false;
		transform.parent = normalParent;
		// The end of a boarding walk either deactivates the character or shrinks it and parents it
		// to the last waypoint, so it rides along with that transform.
		if (inGetOnState && !walkToStandInLine) {
			if (disableObjectWhenFinishGetOn) {
				gameObject.SetActive (false);
			} else {
				transform.localScale = hideScale;
				transform.parent = walkPoints[walkPoints.Length - 1];
			}
		}
		// Both branches tween the same way. SetUpdate(true) makes the tweens ignore
		// Time.timeScale, and only the stand animation differs: an instant Play or a crossfade.
		if (withoutTween) {
			transform.DOMove (walkPoints[walkPoints.Length - 1].position, crossFadeTime).SetUpdate (true);
			transform.DORotate (walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate (true);
			PlayStand ();
		} else {
			transform.DOMove (walkPoints[walkPoints.Length - 1].position, crossFadeTime).SetUpdate (true);
			transform.DORotate (walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate (true);
			PlayStand (crossFadeTime);
		}

		NotificationCenter.DefaultCenter.PostNotification (this, "FreshCriminalCount");
	}

	void PlayStand (float crossFadeTime) {
		if (IsCurrentInCrouchWalk () && inGetOnState) {
		} else {
			DanceAnimator.CrossFade ("IdleStand", crossFadeTime);
		}

	}

	[ContextMenu("PlayStand")]
	void PlayStand () {
		if (IsCurrentInCrouchWalk () && inGetOnState) {
		} else {
			DanceAnimator.Play ("IdleStand");
		}
	}

	void SetSpeed () {
		DanceAnimator.speed = 1f;
	}

	void Update () {
		if (walkToTarget) {
			// Reads a yaw-only heading by pointing forward at the target, then restores the
			// rotation and turns toward that yaw by at most 300 degrees per second.
			Quaternion quater = transform.rotation;
			transform.forward = walkPoints[nowPoint].position - transform.position;
			Vector3 targetEuler = new Vector3 (0, transform.eulerAngles.y, 0);
			transform.rotation = quater;
			transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.Euler (targetEuler), 300 * Time.deltaTime);
			transform.Translate (0f, 0f, walkForwardSpeed * Time.deltaTime);

			// The height correction runs one way only: boarding walks only climb toward the
			// point's height, and other walks only descend.
			if (inGetOnState) {
				if (transform.position.y < walkPoints[nowPoint].position.y ) {
					transform.Translate (0f, walkUpSpeed * Time.deltaTime, 0f);
				}
			} else {
				if (transform.position.y > walkPoints[nowPoint].position.y ) {
					transform.Translate (0f, -walkUpSpeed * Time.deltaTime, 0f);
				}
			}
			
			// Arrival is judged on the horizontal plane within 0.3 units, so height differences
			// never block advancing.
			if (Vector2.Distance (new Vector2 (transform.position.x, transform.position.z), new Vector2 (walkPoints[nowPoint].position.x, walkPoints[nowPoint].position.z)) < 0.3f) {
				nowPoint++;

				if (nowPoint == walkPoints.Length) {
					FinishWalkToTarget (0.5f, false);
				} else {
					CaculateWalkUpSpeed (nowPoint);
				}
			}
		}
	}

	/// <summary>
	/// Sets walkUpSpeed to rise divided by run times the forward speed, so the climb ends with the
	/// leg; a rise of 0.5 over a horizontal 2 at speed 1 gives 0.25. Legs of 0.1 units or less keep
	/// the previous value.
	/// </summary>
	void CaculateWalkUpSpeed (int index) {
		Vector3 dir = Vector3.zero;
		if (index == 0) {
			dir = walkPoints[index].position - transform.position;
		} else {
			dir = walkPoints[index].position - walkPoints[index - 1].position;
		}

		if (dir.magnitude > 0.1f) {
			float upSpeedDir = Mathf.Abs (dir.y);

			dir.y = 0;

			float xzDir = dir.magnitude;

			walkUpSpeed = (upSpeedDir / xzDir) * walkForwardSpeed;
		}
	}

	/// <summary>
	/// True only once a boarding walk has finished and the character was not sent to stand in line.
	/// </summary>
	public bool CurrentIsInSideOfTheBus () {
		return !walkToTarget && inGetOnState && !walkToStandInLine;
	}
}
