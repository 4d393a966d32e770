using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat bar: the reachable maximum and the value, each filled as a share of scaleMax.
/// </summary>
public class ImageSlot : MonoBehaviour {
	public Image maxImage;
	public Image valueImage;
	float scaleMax;

	public void Init (float scaleMax, float reachableMax) {
		this.scaleMax = scaleMax;
		maxImage.fillAmount = reachableMax / scaleMax;
	}

	public void FreshInfo (float value) {
		valueImage.fillAmount = value / scaleMax;
	}
}
