using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The level's rule: the player's bus, the bus stops, the panels and the action camera; starts
/// boarding after a line-up, gives the bus back after boarding, shows the complete panel.
/// </summary>
public class CarParkGameRule : MonoBehaviour {
	public static CarParkGameRule instanse;
	public RCCCarControllerV2 userCar;
	public List<BusParkMission> missions = new List<BusParkMission> ();
	public GameObject actionCamera;

	void Awake () {
		instanse = this;
		NotificationCenter.DefaultCenter.AddObserver (this, "StartStandInLine");
		NotificationCenter.DefaultCenter.AddObserver (this, "BusPeopleGoInOver");
		NotificationCenter.DefaultCenter.AddObserver (this, "MissionComplete");
	}

	void Start () {
		for (int i = 0; i < missions.Count; i++) {
			missions [i].CreateCriminal (missions [i].missionStockHeap.targetCriminalCount);
		}
	}

	public List<DancePeople> GetCriminalsInCar () {
		return missions.SelectMany (m => m.list).Where (p => p.CurrentIsInSideOfTheBus ()).ToList ();
	}

	public void ShowSkipButton () {
		UITween.ShowTween ("SkipButton");
	}

	public void HideSkipButton () {
		UITween.HideTween ("SkipButton");
	}

	public void ShowLevelTip2_2 () {
		UITween.ShowTween ("LevelTip2_2");
	}

	public void ToggleActionCameraView (ActionFlags flag) {
		actionCamera.SetActive (flag == ActionFlags.GetInOrGetOut);
	}

	// Boarding starts once the longest line-up walk has had its time; both Skip paths kill the id.
	void StartStandInLine (NotificationCenter.Notification note) {
		BusParkMission mission = (BusParkMission)note.sender;
		float wait = mission.list.Max (p => p.walkTime);
		DOVirtual.DelayedCall (wait, () => mission.StartGetInCar ()).SetId ("StartStandInLine");
	}

	void BusPeopleGoInOver (NotificationCenter.Notification note) {
		userCar.canControl = true;
		ToggleActionCameraView (ActionFlags.None);
	}

	void MissionComplete (NotificationCenter.Notification note) {
		UITween.ShowTween ("LevelComplete");
	}
}
