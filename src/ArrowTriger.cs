/*
 * Shows a guide arrow while the player is inside this trigger and hides the arrow and exit on
 * leaving. The first exit also schedules a level tip two seconds later, and ChangeTargetToExit
 * points the arrow at the exit.
 */
using DG.Tweening;
using UnityEngine;

public class ArrowTriger : MonoBehaviour
{
	public GameObject arrow;

	private Arrow arrowComponent;

	public GameObject exit;

	public bool hasShowTip;

	public Arrow GetArrowComponent
	{
		get
		{
			// Cached on first access.
			if (arrowComponent == null)
			{
				arrowComponent = this.arrow.GetComponent<Arrow>();
			}
			return this.arrowComponent;
		}
	}

	private void Start()
	{
	}

	public void ChangeTargetToExit()
	{
		GetArrowComponent.target = this.exit.transform;
		exit.SetActive(true);
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			if (this.hasShowTip == false)
			{
				DOVirtual.DelayedCall(2f, (() =>
				{
					CarParkGameRule.instanse.ShowLevelTip2_2();
				}), false);
				// Set right away, so exits during the delay schedule no second tip.
				this.hasShowTip = true;
			}
			this.arrow.SetActive(false);
			this.exit.SetActive(false);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			this.arrow.SetActive(true);
		}
	}
}
