/*
 * Fades a sprite light on the car in and out: it brightens while Jump is held, or while driving
 * with steering toward this light's side, and dims otherwise.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BackLight : MonoBehaviour {

	public RCCCarControllerV2 targetCar;
	SpriteRenderer sprender;

	public bool isRight;
	public Color currentColor ;
	// Use this for initialization
	void Start () {
	
		if (targetCar == null) {
			targetCar = transform.root.GetComponent<RCCCarControllerV2>();
		}

		sprender = GetComponent<SpriteRenderer> ();
		currentColor = sprender.color;
		// Alpha starts at 0, so the light begins hidden.
		currentColor.a = 0;
		sprender.color = currentColor;

	}
	
	// Update is called once per frame
	void Update () {
	
		// Input is read only when no car is set, or the car is player controlled or driven by
		// another; otherwise the light fades out.
		if (targetCar == null || targetCar.canControl || targetCar.controlByOther) {

			if (CrossPlatformInputManager.GetButton ("Jump")) {
				ToggleLight (true);
				return;
			}
			if (CrossPlatformInputManager.GetAxis ("Vertical") != 0) {
				
				// A right light reacts to positive Horizontal input and a left light to negative
				// input, and only while Vertical is non-zero.
				if (isRight) {
					
					if (CrossPlatformInputManager.GetAxis ("Horizontal") > 0) {
						ToggleLight (true);
						return;
					}
					
				} else {
					if (CrossPlatformInputManager.GetAxis ("Horizontal") < 0) {
						ToggleLight (true);
						return;
					}
				}
			}
		}

		ToggleLight (false);

	}

	void ToggleLight (bool lightFlag)
	{
		currentColor = sprender.color;
		if (lightFlag) {
			// Each frame alpha moves 5*deltaTime of the remaining gap toward the target, about 8%
			// at 60 fps, so the fade eases out.
			currentColor.a = Mathf.Lerp(currentColor.a,1f,5f*Time.deltaTime);
		} else {
			currentColor.a = Mathf.Lerp(currentColor.a,0f,5f*Time.deltaTime);
		}

		sprender.color = currentColor;
	}
}
