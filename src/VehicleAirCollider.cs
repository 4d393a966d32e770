/*
 * Keeps a detached collider root on the car's pose while the car is neither controllable nor
 * controlled by another source, and hides it otherwise. A "FreshAirCollider" notification or the
 * context menu entry re-checks the car's state to show or hide the root.
 */
using UnityEngine;

public class VehicleAirCollider : MonoBehaviour
{

	public RCCCarControllerV2 carTarget;
	public Transform airCollideRoot;

	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "FreshAirCollider");
		transform.parent = null;
		HideAirCollider ();
	}
	
	void Update ()
	{
		if (!(carTarget.canControl || carTarget.controlByOther)) {
			FreshPosition ();
		}
	}
	[ContextMenu("FreshAirCollider")]
	public void FreshAirCollider ()
	{
		FreshAirCollider (null);
	}
	public void FreshAirCollider (NotificationCenter.Notification note)
	{
		if (carTarget.canControl || carTarget.controlByOther) {
				HideAirCollider ();
				
		} else { 
			ShowAirCollider ();
		}
		
		
	}

	public void HideAirCollider ()
	{

		airCollideRoot.gameObject.SetActive (false);	
		// The root is hidden both by deactivating it and by zeroing its scale. ShowAirCollider
		// restores the scale before reactivating it.
		airCollideRoot.localScale = Vector3.zero;

	}

	public void ShowAirCollider ()
	{
		
		airCollideRoot.localScale = Vector3.one;
		airCollideRoot.gameObject.SetActive (true);	

		FreshPosition ();


	}

	void FreshPosition ()
	{

		transform.position = carTarget.transform.position;
		transform.rotation = carTarget.transform.rotation;
	}
}
