/*
 * Instantiates a store item prefab, fits it into this object's RectTransform slot, and then makes
 * the placeholder image transparent. Init uses initFlag so that Start and later calls show the
 * offer once. The ShowSpecialOffer context menu entry skips that flag and spawns another copy each
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferLoader : MonoBehaviour {
	public GameObject specialOfferStoreItemPrefab;
	public GameObject specialOfferItem;
	public Image loaderImageFrame;

	public bool initFlag;

	void Start () {
		Init ();
	}

	public void Init ()
	{
		if (!initFlag) {
			ShowSpecialOffer ();
			initFlag = true;
		}
	}

	[ContextMenu ("ShowSpecialOffer")]
	public void ShowSpecialOffer ()
	{
		specialOfferItem = Instantiate (specialOfferStoreItemPrefab);

		RectTransform targetRectTransform = specialOfferItem.gameObject.GetComponent<RectTransform> ();
		RectTransform sourceRectTransform = gameObject.GetComponent<RectTransform> ();

		CopyRectTransformValues (ref targetRectTransform, ref sourceRectTransform);

		HideLoaderFrame ();
	}
	[ContextMenu ("HideLoaderFrame")]
	public void HideLoaderFrame ()
	{
		if (loaderImageFrame == null) {
			// Falls back to an Image on this object. If neither exists, nothing is hidden.
			loaderImageFrame = gameObject.GetComponent<Image> ();
		}
		
		if (loaderImageFrame != null) {
			// Only alpha is set to zero, so the Image stays enabled and keeps its RGB.
			loaderImageFrame.color = new Color (loaderImageFrame.color.r, loaderImageFrame.color.g, loaderImageFrame.color.b, 0);
		}
	
	}

	void CopyRectTransformValues (ref RectTransform targetRectTransform, ref RectTransform sourceRectTransform)
	{
		// The item is parented first, so the size, anchors and offsets below apply in the slot's
		// space. The final zeroing of localPosition then places the item's pivot at the slot's
		// pivot. This replaces the anchoredPosition copied earlier.
		targetRectTransform.parent = sourceRectTransform;
		targetRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, sourceRectTransform.rect.width);
		targetRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, sourceRectTransform.rect.height);

		targetRectTransform.anchoredPosition = sourceRectTransform.anchoredPosition;
		targetRectTransform.anchorMax = sourceRectTransform.anchorMax;
		targetRectTransform.anchorMin = sourceRectTransform.anchorMin;

		targetRectTransform.offsetMax = sourceRectTransform.offsetMax;
		targetRectTransform.offsetMin = sourceRectTransform.offsetMin;


		targetRectTransform.pivot = sourceRectTransform.pivot;

		targetRectTransform.localPosition = Vector3.zero;
		targetRectTransform.localRotation = Quaternion.identity;
		targetRectTransform.localScale = Vector3.one;
	}


}
