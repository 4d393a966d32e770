/*
 * Rebuilds a row of item buttons from a list of items, and later marks the one whose key is
 * selected.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// A list of item buttons made from buttonPrefab; their clicks post this list's notification.
/// </summary>
public class ItemListCtrl : MonoBehaviour {
	public ItemBuyButton buttonPrefab;
	public string notification;
	public List<ItemBuyButton> buttons = new List<ItemBuyButton> ();

	/// <summary>
	/// The old buttons are destroyed and forgotten first, so calling this again replaces the row
	/// rather than adding to it.
	/// </summary>
	public void CreatList (List<GDEItemData> items) {
		foreach (ItemBuyButton button in buttons) {
			Destroy (button.gameObject);
		}
		buttons.Clear ();
		foreach (GDEItemData item in items) {
			ItemBuyButton button = Instantiate (buttonPrefab);
			button.transform.SetParent (transform, false);
			button.data = item;
			button.notification = notification;
			buttons.Add (button);
		}
	}

	public void FreshSelect (string key) {
		foreach (ItemBuyButton button in buttons) {
			// Only the button with an equal key shows its mark. An unknown key clears every mark.
			button.selectMark.SetActive (button.data.Key == key);
		}
	}
}
