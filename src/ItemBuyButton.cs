using UnityEngine;
using GameDataEditor;

/// <summary>
/// A paint, wheel or board button; clicking an unlocked one posts its list's notification.
/// </summary>
public class ItemBuyButton : MonoBehaviour {
	public GDEItemData data;
	public string notification;
	public GameObject selectMark;

	public void OnClick () {
		if (data.isunlcok) {
			NotificationCenter.DefaultCenter.PostNotification (this, notification);
		}
	}
}
