/*
 * Turns every collider in stockHeapColliderList on or off. It responds to the "HideCollider" and
 * "ShowCollider" notifications, which are registered in Awake under the same names as the handler
 * methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class StockHeapCollider : MonoBehaviour {
	public List<Collider> stockHeapColliderList = new List<Collider>();

	public void Awake ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "HideCollider");

		NotificationCenter.DefaultCenter.AddObserver(this, "ShowCollider");
		


	}

	void Start () {
	
	}

	public void HideCollider (NotificationCenter.Notification note)
	{
		ToggleCollider (false);
	}

	
	public void ShowCollider (NotificationCenter.Notification note)
	{
		ToggleCollider (true);
	}

	public void ToggleCollider (bool targetFlag)
	{

		for (int i = 0; i < stockHeapColliderList.Count; i++) {
			// The list entries must be non-null, because none are checked here.
			stockHeapColliderList[i].enabled = targetFlag;
		}
	}
}
