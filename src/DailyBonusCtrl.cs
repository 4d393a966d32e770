using System;
using UnityEngine;

/// <summary>
/// The daily bonus panel; its button takes today's bonus.
/// </summary>
public class DailyBonusCtrl : MonoBehaviour {
	public int bonus = 100;

	static string Today () {
		return DateTime.Today.ToString ("yyyy-MM-dd");
	}

	public static bool IsGot () {
		return PlayerPrefs.GetString ("DailyBonusDay", "") == Today ();
	}

	public void OnGetBonus () {
		Main.Sington ().GetUserData ().money += bonus;
		PlayerPrefs.SetString ("DailyBonusDay", Today ());
		gameObject.SetActive (false);
	}
}
